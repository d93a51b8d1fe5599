/*
 * Stand-in for the SFTP plug-in through which the options check (Option.VerifyOption) reads a
 * device's purchased options from the maker's licence server. That server can't be reached from
 * here, and a licence server stand-in always refuses: no file is ever read.
 */
namespace VECTOR
{
    public class SftpPlugin
    {
        /// <summary>Server is the number of the connection set to open.</summary>
        public SftpPlugin(int Server)
        {
        }

        /// <summary>Always false (nothing downloaded); Content is left as it was.</summary>
        public bool DownloadFile_and_Read(string Path, ref string Content)
        {
            return false;
        }
    }
}
