/*
 * The stored login: email, master password, token and user id, read by GetUserInfo.
 */
using SQLite;

namespace WeltaVik.Common.Models
{
    public class UserInfoTable
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string UserEmail { get; set; }
        public string MasterPass { get; set; }
        public string Token { get; set; }
        public int UserId { get; set; }
    }
}
