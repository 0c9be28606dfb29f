/*
 * Loads one BANK row by Code through SetChildAsync, merges in accounting codes from its parent
 * row, and then has each nested account object load itself with the same connection argument. Code
 * starts at -1, so an object that was never given a code is refused before any query runs. The
 * nested Tafsil and four MoainDto properties are created up front, so the loader can set their
 * Code and call their own SetChildAsync without null checks. These nested loads run one after
 * another, each awaited before the next.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Models
{
    public class BankDto
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Summery { get; set; }

        public int PosType { get; set; }

        public string PortName { get; set; }

        /// <summary>
        /// Returns true only when the query yields exactly one row. With a null connection it
        /// queries through ConnectionManager.GetConnection(), but it still passes null on to the
        /// nested loaders.
        /// </summary>
        public async Task<Boolean> SetChildAsync(SqlConnection connection = null)
        {
            if (!(Code > 0)) return false;

            // The left join pulls in the parent bank through ParentCode. For HesabNaghdi,
            // Moain_nagdi, Moain_Darjaryan and Moain_Pardakhtani the parent's value wins and the
            // row's own value is the fallback, while Moain_Tazmin takes the row's own value first.
            // Example: own Moain_nagdi 200 with a parent value of 100 gives 100; with no parent
            // row it gives 200.
            string ws =
                " select B1.code,name=B1.Name,ParentCode = b1.ParentCode,"
                + $"Address=B1.Address,   Tozihat=B1.Tozihat, HesabNaghdi=isnull(b2.HesabNaghdi ,B1.HesabNaghdi)"
                + $"   , PosType=B1.PosType, PortName=B1.PortName,PortSpeed= B1.PortSpeed,"
                + "  Moain_nagdi=ISNULL(B2.Moain_nagdi, b1.Moain_nagdi), "
                + "  Moain_Darjaryan=ISNULL(b2.Moain_Darjaryan,B1.Moain_Darjaryan), "
                + "  Moain_Pardakhtani=ISNULL(b2.Moain_Pardakhtani,B1.Moain_Pardakhtani), "
                + "  Moain_Tazmin =ISNULL(B1.Moain_Tazmin,b2.Moain_Tazmin) "
                + $" from BANK B1 "
                + " left join BANK b2 on B1.ParentCode=b2.Code "
                + $" where B1.Code={Code}";


            var dataSet = connection is null
                ? await DataAccess.GetTempDataSetAsync(Utils.ConnectionManager.GetConnection(), ws)
                : await DataAccess.GetTempDataSetAsync(connection, ws);
            // When there are zero rows, every property stays unchanged and the method returns
            // false.
            if (dataSet.Count == 1)
            {
                Code = DataAccess.GetFieldValue(dataSet, "code", 0).ToLong();
                Name = DataAccess.GetFieldValue(dataSet, "name", 0).ToStringEmpty();
                ParentCode = DataAccess.GetFieldValue(dataSet, "ParentCode", 0).ToLong();
                Address = DataAccess.GetFieldValue(dataSet, "Address", 0).ToStringEmpty();
                Summery = DataAccess.GetFieldValue(dataSet, "Tozihat", 0).ToStringEmpty();
                Tafsil.Code = DataAccess.GetFieldValue(dataSet, "HesabNaghdi", 0).ToLong();
                await Tafsil.SetChildAsync(connection);

                PosType = DataAccess.GetFieldValue(dataSet, "PosType", 0).ToInt();
                PortName = DataAccess.GetFieldValue(dataSet, "PortName", 0).ToStringEmpty();
                PortSpeed = DataAccess.GetFieldValue(dataSet, "PortSpeed", 0).ToLong();
                CashMoain.Code = DataAccess.GetFieldValue(dataSet, "Moain_nagdi", 0).ToLong();
                await CashMoain.SetChildAsync(connection);

                DuringChequeMoain.Code =
                    DataAccess.GetFieldValue(dataSet, "Moain_Darjaryan", 0).ToLong();
                await DuringChequeMoain.SetChildAsync(connection);

                PayableMoain.Code =
                    DataAccess.GetFieldValue(dataSet, "Moain_Pardakhtani", 0).ToLong();
                await PayableMoain.SetChildAsync(connection);

                GuaranteeMoain.Code =
                    DataAccess.GetFieldValue(dataSet, "Moain_Tazmin", 0).ToLong();
                await GuaranteeMoain.SetChildAsync(connection);
            }

            return dataSet.Count == 1;
        }

        public long Code { get; set; } = -1;
        public long? ParentCode { get; set; } = -1;



        public HsTafsil Tafsil { get; set; } = new HsTafsil();
        public long? PortSpeed { get; set; } = -1;


        public MoainDto CashMoain { get; set; } = new MoainDto();

        public MoainDto DuringChequeMoain { get; set; } = new MoainDto();

        public MoainDto PayableMoain { get; set; } = new MoainDto();

        public MoainDto GuaranteeMoain { get; set; } = new MoainDto();
    }
}
