/*
 * Flat data holder for a web user: identity and contact text, login and SQL credentials, database
 * and server names, account codes, news preferences, a coin count and a picture. No property has
 * an initializer, so strings and Picture are null, and numbers and flags are zero or false until
 * set.
 */
namespace RalroZo.Models
{
    public class WebUsersModel
    {
        public long UserCode { get; set; }


        public long ParentCode { get; set; }

        public string UserName { get; set; }

        public string FName { get; set; }

        public string Address { get; set; }

        public string CodeRahgiri { get; set; }

        public long CodeTarafH { get; set; }


        /// <summary>
        /// This date, like ExpireDate, Reg_Date and BirthDate, is stored as a string, so any
        /// parsing or format checking is up to the caller.
        /// </summary>
        public string Date_userDontNeedNews { get; set; }

        public string Email { get; set; }

        public string ExpireDate { get; set; }

        public bool ISReg { get; set; }

        public bool ISUserNeedNews { get; set; }

        public bool IsAdminUser { get; set; }

        public string MobileNo { get; set; }

        public string FullName { get; set; }

        public string OrgField { get; set; }

        public string PassNo { get; set; }

        public string PassWord { get; set; }

        public string Reg_Date { get; set; }

        public bool SendMessageable { get; set; }

        public string SqlPassword { get; set; }

        public string SqlUserName { get; set; }
        /// <summary>
        /// State and issend are bytes, so they hold values from 0 to 255.
        /// </summary>
        public byte State { get; set; }


        public string TelNo { get; set; }

        public string Tozihat { get; set; }

        public string WebSite { get; set; }

        public string UrlAbout { get; set; }

        public string DbName { get; set; }

        public string ServerAddress { get; set; }

        public long MoainNo { get; set; }

        public long TafsilNo { get; set; }

        public int WhatKindOfNewsTypeINeed { get; set; }

        public byte issend { get; set; }

        public string BirthDate { get; set; }

        public string TmpId { get; set; }

        /// <summary>
        /// This stays null when no picture has been loaded.
        /// </summary>
        public byte[] Picture { get; set; }

        public string LockSerial { get; set; }


        public string CodeGeo { get; set; }

        public long CodeShahr { get; set; }

        public long Coin { get; set; }


        public bool GiveCoinToParentCode { get; set; }


        public string SavePlace { get; set; }

        public long CountryCode { get; set; }
    }
}
