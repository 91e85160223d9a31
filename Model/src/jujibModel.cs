/*
 * Aword is the password that sign-in checks; Parent holds another row's Id, as with 1101 under 11
 * in the tests.
 */
namespace Model
{
    public class jujibModel
    {
        public string Id { get; set; }
        public string Acode { get; set; }
        public string Aword { get; set; }
        public string Aname { get; set; }
        public string Parent { get; set; }
        public long Memory { get; set; }
    }
}
