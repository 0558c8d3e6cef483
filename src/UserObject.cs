/*
 * Process-wide static fields for the current user, starting as a guest with userid 0; the tests
 * set and read them directly.
 */
namespace RenbeVio
{
    //当前登录用户
    public class UserObject
    {
        public static int userid = 0;
        public static string username = "";
        public static string realname = "游客";
        public static string wxopenid = "";
        public static string wxfacepic = "";
        public static string logo = "";
    }
}
