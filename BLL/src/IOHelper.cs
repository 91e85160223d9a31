/*
 * Static file and directory helpers built on System.IO. Most methods check for existence first and
 * report missing paths with false or null, while argument errors in CopyDir and DeleteDir(string,
 * bool) are thrown as exceptions. The Write methods reuse Exists, so they only overwrite files
 * that already exist, whereas WriteLine appends and can create the file. CopyDir and DeleteDir
 * walk directory trees recursively: copying carries the source root along so files keep their
 * relative paths, and deletion swallows individual failures.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security;

namespace BLL
{
    public class IOHelper
    {
        /// <summary>
        /// 文件是否存在
        /// </summary>
        /// <param name="fileName">文件名的绝对路径</param>
        /// <returns>true存在false不存在</returns>
        public static bool Exists(string fileName)
        {
            // A null, empty or whitespace-only name is treated as missing before File.Exists is
            // called; File.Exists is also false for directories and for paths the process cannot
            // access.
            if (fileName == null || fileName.Trim() == "")
            {
                return false;
            }
            if (File.Exists(fileName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="dirName">目录名</param>
        /// <returns>成功true失败false</returns>
        public static bool CreateDir(string dirName)
        {
            // Returns false when the directory already exists, so false does not mean failure;
            // CreateDirectory also creates any missing parent directories and throws on an invalid
            // path.
            if (!Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 根据绝对文件路径创建文件,文件已存在时不做处理
        /// </summary>
        /// <param name="fileName">文件的绝对路径名</param>
        /// <returns>成功true失败false</returns>
        public static bool CreateFile(string fileName)
        {
            //测试文件是否存在
            if (!File.Exists(fileName))
            {
                // File.Create would truncate an existing file, so it is only reached when the file
                // is missing; the stream is closed at once so the new empty file is not left open.
                // The method returns true either way.
                FileStream fs = File.Create(fileName);
                fs.Close();
                fs.Dispose();
            }
            return true;
        }

        /// <summary>
        ///根据路径读取文件在字符串中
        /// </summary>
        /// <param name="fileName">文件的绝对路径名</param>
        /// <returns>文件的内容的字符串类型</returns>
        public static string Read(string fileName)
        {
            // A missing file yields null rather than an exception, so callers must tell null apart
            // from an empty string.
            if (!Exists(fileName))
            {
                return null;
            }
            using (FileStream fs = new FileStream(fileName, FileMode.Open))
            {
                // StreamReader detects a byte order mark and otherwise reads as UTF-8; leaving the
                // using block disposes fs and releases the file.
                return new StreamReader(fs).ReadToEnd();
            }
        }

        /// <summary>
        ///根据路径读取文件在字符串中一行,后面的被忽略
        /// </summary>
        /// <param name="fileName">文件的绝对路径名</param>
        /// <returns>文件的内容的字符串类型</returns>
        public static string ReadLine(string fileName)
        {
            if (!Exists(fileName))
            {
                return null;
            }
            using (FileStream fs = new FileStream(fileName, FileMode.Open))
            {
                // Only the first line is returned, without its line terminator; an empty file
                // gives null.
                return new StreamReader(fs).ReadLine();
            }
        }

        /// <summary>
        /// 把字符串写入已存在的文件fileName
        /// </summary>
        /// <param name="fileName">文件的绝对路径名</param>
        /// <param name="content">要写入的字符串</param>
        /// <returns>true成功false失败</returns>
        public static bool Write(string fileName, string content)
        {
            // Only existing files are written; a missing file or null content returns false
            // without creating anything.
            if (!Exists(fileName) || content == null)
            {
                return false;
            }
            // FileMode.Create truncates the existing file, so the content replaces it entirely
            // rather than being appended.
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                lock (fs)
                {
                    if (!fs.CanWrite)
                    {
                        throw new SecurityException("文件fileName=" + fileName + "是只读文件不能写入!");
                    }
                    // Encoding.Default depends on the platform: the system ANSI code page on .NET
                    // Framework, UTF-8 on .NET Core and later.
                    byte[] bt = Encoding.Default.GetBytes(content);
                    fs.Write(bt, 0, bt.Length);
                    return true;
                }
            }
        }



        /// <summary>
        /// 把从数据库中读取的html以UTF8编码写入已存在的文件fileName,覆盖原内容
        /// </summary>
        /// <param name="fileName">文件的绝对路径名</param>
        /// <param name="content">要写入的字符串</param>
        /// <returns>true成功false失败</returns>
        public static bool ReadHTMLFromDBWrite(string fileName, string content)
        {
            if (!Exists(fileName) || content == null)
            {
                return false;
            }
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                lock (fs)
                {
                    if (!fs.CanWrite)
                    {
                        throw new SecurityException("文件fileName=" + fileName + "是只读文件不能写入!");
                    }
                    // Encoding.UTF8.GetBytes emits no byte order mark, so the file holds only the
                    // encoded text.
                    byte[] bt = Encoding.UTF8.GetBytes(content);
                    fs.Write(bt, 0, bt.Length);
                    return true;
                }
            }
        }

        /// <summary>
        /// 把字符串content作为一行添加到文件fileName的末尾
        /// </summary>
        /// <param name="fileName">文件的绝对路径名</param>
        /// <param name="content">要写入的字符串</param>
        /// <returns>true成功false失败</returns>
        public static bool WriteLine(string fileName, string content)
        {
            // There is no existence check here: FileMode.Append creates the file if it is missing
            // and starts writing at its end.
            using (FileStream fs = new FileStream(fileName, FileMode.Append))
            {
                lock (fs)
                {
                    if (!fs.CanWrite)
                    {
                        throw new SecurityException("文件fileName=" + fileName + "是只读文件不能写入!");
                    }
                    // StreamWriter defaults to UTF-8 without a byte order mark, unlike the
                    // Encoding.Default bytes used by Write. Disposing the writer flushes it and
                    // also closes fs, and the outer using then disposes fs again without effect.
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine(content);
                    sw.Dispose();
                    sw.Close();
                    return true;
                }
            }
        }

        /// <summary>
        /// 把所有的文件拷到另外一个目录
        /// </summary>
        /// <param name="fromDir">目录的名字</param>
        /// <param name="toDir">目标路径</param>
        /// <returns>成功true失败false</returns>
        public static bool CopyDir(DirectoryInfo fromDir, string toDir)
        {
            // The source directory itself is the root, so its files land directly under toDir.
            return CopyDir(fromDir, toDir, fromDir.FullName);
        }

        /// <summary>
        /// 把所有的文件拷到另外一个目录
        /// </summary>
        /// <param name="fromDir">目录的绝对路径名</param>
        /// <param name="toDir">目标路径</param>
        /// <returns>成功true失败false</returns>
        public static bool CopyDir(string fromDir, string toDir)
        {
            if (fromDir == null || toDir == null)
            {
                throw new NullReferenceException("参数为空");
            }
            // The two paths are compared as plain strings, before any file system check.
            if (fromDir == toDir)
            {
                throw new Exception("两个目录都是" + fromDir);
            }
            if (!Directory.Exists(fromDir))
            {
                throw new IOException("目录fromDir=" + fromDir + "不存在");
            }
            DirectoryInfo dir = new DirectoryInfo(fromDir);
            return CopyDir(dir, toDir, dir.FullName);
        }

        /// <summary>
        /// 把字节数组写入已存在的文件fileName,覆盖原内容
        /// </summary>
        /// <param name="fileName">文件的绝对路径名</param>
        /// <param name="content">要写入的内容是一个字节数组</param>
        /// <returns>true成功false失败</returns>
        public static bool Write(string fileName, byte[] content)
        {
            if (!Exists(fileName) || content == null)
            {
                return false;
            }

            // Opened write-only with FileMode.Create, so the existing file is truncated and
            // replaced by exactly the given bytes.
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                lock (fs)
                {
                    if (!fs.CanWrite)
                    {
                        throw new SecurityException("文件fileName=" + fileName + "是只读文件不能写入!");
                    }
                    byte[] bt = content;
                    fs.Write(bt, 0, bt.Length);
                    return true;
                }
            }
        }

        /// <summary>
        /// 把所有的文件拷到另外一个目录,递归函数,内部使用的函数可以进行路径的设置
        /// </summary>
        /// <param name="fromDir">目录的名字</param>
        /// <param name="toDir">目标路径</param>
        /// <returns>成功true失败false</returns>
        private static bool CopyDir(DirectoryInfo fromDir, string toDir, string rootDir)
        {
            // Maps each file to toDir plus its path relative to rootDir. For example, with rootDir
            // C:\src, toDir D:\dst and file C:\src\sub\a.txt, the relative part is \sub\a.txt,
            // toPath is D:\dst\sub\a.txt, and D:\dst\sub is created before the copy, which
            // overwrites any existing file.
            string toPath = string.Empty;
            //首先进行文件的拷贝
            foreach (FileInfo fileInfo in fromDir.GetFiles())
            {
                toPath = toDir + fileInfo.FullName.Substring(rootDir.Length);
                string toDir1 = toPath.Substring(0, toPath.LastIndexOf(Path.DirectorySeparatorChar));
                CreateDir(toDir1);
                //复制
                File.Copy(fileInfo.FullName, toPath, true);
            }
            //对于子目录复制则递归调用这个函数
            foreach (DirectoryInfo subDir in fromDir.GetDirectories())
            {
                // Every level passes the same rootDir, so nested files keep their full relative
                // path; any IO exception propagates, and the method returns true only when none
                // occurs.
                CopyDir(subDir, toDir, rootDir);
            }
            return true;
        }

        /// <summary>
        /// 删除文件不存在或者是只读属性的不删除只返回false
        /// </summary>
        /// <param name="fileName">文件的绝对目录</param>
        /// <returns>成功true失败false</returns>
        public static bool DeleteFile(string fileName)
        {
            if (Exists(fileName))
            {
                try
                {
                    // A read-only or locked file makes Delete throw; the exception is swallowed
                    // and the method falls through to false.
                    File.Delete(fileName);
                    return true;
                }
                catch (Exception)
                { }
            }
            return false;
        }

        /// <summary>
        /// 递归删除dir目录下的所有子目录和文件,再删除dir自身,删除失败的部分被忽略
        /// </summary>
        /// <param name="dir">文件夹目录名</param>
        public static void DeleteDir(DirectoryInfo dir)
        {
            if (dir == null || !dir.Exists)
            {
                return;
            }
            //首先递归删除子目录
            foreach (DirectoryInfo subDir in dir.GetDirectories())
            {
                // Children are removed before the directory itself because a non-recursive Delete
                // fails on a non-empty directory; if any entry is left over, the final Delete
                // fails silently.
                IOHelper.DeleteDir(subDir);
            }
            //再删除目录下的文件
            foreach (FileInfo file in dir.GetFiles())
            {
                IOHelper.DeleteFile(file.FullName);
            }
            try
            {
                dir.Delete();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 删除文件夹及其下面的内容
        /// </summary>
        /// <param name="dir">文件夹目录名</param>
        /// <param name="onlyDir">true删除目录及其下的所有内容,false只删除空目录</param>
        /// <returns>成功true失败false</returns>
        public static bool DeleteDir(string dir, bool onlyDir)
        {
            if (dir == null || dir.Trim() == "")
            {
                // Null or blank input throws, whereas a path that does not exist returns false.
                throw new NullReferenceException("目录dir=" + dir + "不存在");
            }
            if (!Directory.Exists(dir))
            {
                return false;
            }

            DirectoryInfo di = new DirectoryInfo(dir);
            // An empty directory is deleted regardless of onlyDir; this Directory.Delete is not
            // wrapped, so a failure here throws.
            if (di.GetFiles().Length == 0 && di.GetDirectories().Length == 0)
            {
                Directory.Delete(dir);
                return true;
            }
            if (!onlyDir)
            {
                return false;
            }
            // Returns true once the recursive delete has run, even if DeleteDir(DirectoryInfo)
            // silently left some entries behind.
            DeleteDir(di);
            return true;
        }

        /// <summary>
        /// 从dir目录下查找是否有文件fileName
        /// </summary>
        /// <param name="dir">目录名</param>
        /// <param name="fileName">文件名</param>
        /// <returns>true有false没有</returns>
        public static bool FindFile(string dir, string fileName)
        {
            if (dir == null || dir.Trim() == "" || fileName == null || fileName.Trim() == "" || !Directory.Exists(dir))
            {
                return false;
            }
            DirectoryInfo di = new DirectoryInfo(dir);
            // Checks the directory itself first, then searches its subtree with the DirectoryInfo
            // overload.
            return File.Exists(Path.Combine(dir, fileName)) || FindFile(di, fileName);
        }

        /// <summary>
        /// 从dir的子目录中查找是否有文件fileName
        /// </summary>
        /// <param name="dir">目录名</param>
        /// <param name="fileName">文件名</param>
        /// <returns>true有false没有</returns>
        public static bool FindFile(DirectoryInfo dir, string fileName)
        {
            // Searches subdirectories only, depth-first: each child is checked for the file and
            // then searched recursively before the next sibling, returning at the first hit. dir
            // itself is never checked, so the result stays false when nothing below it matches.
            bool isFind = false;
            foreach (DirectoryInfo di in dir.GetDirectories())
            {
                if (File.Exists(Path.Combine(di.FullName, fileName)))
                {
                    return true;
                }
                else
                {
                    if (FindFile(di, fileName))
                    {
                        return true;
                    }
                }
            }
            return isFind;
        }
    }
}
