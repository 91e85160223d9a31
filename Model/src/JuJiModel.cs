/*
 * Subclass of jujibModel that adds no members, so both carry identical fields.
 */
namespace Model
{
    public class JuJiModel : jujibModel
    {
    }
}
