/*
 * Static settings read from the application's AppSettings when Config is first used, plus the
 * folder of the running program; a key missing from the config leaves its field null.
 */
using System;
using System.Configuration;

namespace RenbeVio
{
    public class Config
    {
        //网站地址，也作为WebSocket的Origin
        public static string homeurl = ConfigurationManager.AppSettings["homeurl"];

        //WebSocket推送服务器地址
        public static string websocketserver = ConfigurationManager.AppSettings["websocketserver"];

        public static string schoolid = ConfigurationManager.AppSettings["schoolid"];

        //接口签名密钥
        public static string apisecret = ConfigurationManager.AppSettings["apisecret"];

        //程序所在的文件夹
        public static string get_install_folder()
        {
            // Trailing separators are trimmed, so a path such as "C:\app\" gives "C:\app".
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }
    }
}
