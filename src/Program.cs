/*
 * Applies staged updates, then launches ImageRecovery.exe from the application folder. When an
 * "update" marker file exists there, every file ending in ".upd.pending" in that folder and its
 * subfolders replaces the file named without the suffix. The marker is then deleted, so later
 * starts skip this step.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;

namespace Velbelio.DataRecovery.AutoUpdateUtil
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Any exception ends Main silently, so a failure mid-update leaves the marker in place
            // and the program is not launched.
            try
            {
                string startupPath = Application.StartupPath;
                if (File.Exists(startupPath + "\\update"))
                {
                    DirectoryInfo TheFolder = new DirectoryInfo(startupPath);
                    updateFolder(TheFolder);
                    File.Delete(startupPath + "\\update");
                    System.Diagnostics.Process.Start(startupPath + "\\ImageRecovery.exe");
                }
                else
                {
                    System.Diagnostics.Process.Start(startupPath + "\\ImageRecovery.exe");
                }
            }
            catch (Exception)
            {
            }
        }


        //遍历文件夹里的文件
        private static void updateFolder(DirectoryInfo di)
        {
            //遍历文件
            foreach (FileInfo f in di.GetFiles("*.upd.pending"))
            {
                // For example "C:\app\a.dll.upd.pending" becomes "C:\app\a.dll".
                string destName = StringGetLeft(f.FullName, ".upd.pending", false);
                // File.Delete does not throw when the target is absent, so brand-new files are
                // simply moved into place.
                System.IO.File.Delete(destName);//删除原来文件
                System.Threading.Thread.Sleep(10);//等待
                f.MoveTo(destName);//移动
            }

            //遍历文件夹
            DirectoryInfo[] dis = di.GetDirectories();
            foreach (DirectoryInfo d in dis)
            {
                updateFolder(d);
            }
        }

        public static string StringGetLeft(string s, string mid, Boolean include)
        {
            // Cuts at the first occurrence of mid and returns an empty string when mid is absent.
            int iBegin = s.IndexOf(mid);
            if (iBegin < 0)
            {
                return "";
            }
            else
            {
                if (include)
                {
                    iBegin++;
                }
                return s.Substring(0, iBegin);
            }
        }

    }
}
