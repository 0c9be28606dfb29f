/*
 * Loads a document type from the database into an object graph. SetChildAsync reads one
 * FactorTypes row by Code, joined to its parent and optional base type, and copies the columns
 * into properties. It then gives the customer account and the stock, sale and cost accounts their
 * codes and awaits each of their own SetChildAsync calls with the same connection argument.
 * HasTurnoverAsync separately counts factor rows whose state matches Code.
 */
using RalroZo.Utils;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Utils;
using static Utils.DataAccess;
using static Utils.TextExtensions;

namespace RalroZo.Models
{
    public class DocumentTypeDto
    {
        /// <summary>
        /// -1 marks an unloaded type; SetChildAsync refuses any Code that isn't greater than zero.
        /// </summary>
        public long Code { get; set; } = -1;
        public string Name { get; set; }
        /// <summary>
        /// Child objects are created up front so SetChildAsync can assign their codes without null
        /// checks.
        /// </summary>
        public MoainDto CustomerMoain { get; set; } = new MoainDto();
        public AccountHs AccountStock { get; set; } = new AccountHs();
        public AccountHs AccountSale { get; set; } = new AccountHs();
        public AccountHs AccountCostof { get; set; } = new AccountHs();
        public bool IsSaleDocument { get; set; }
        public bool IsEffectInventory { get; set; }
        public int StateInOut { get; set; }
        public long ParentCode { get; set; }
        public string ParentName { get; set; }
        public bool CanSubmitDocument { get; set; }
        public bool IsDoEditCode { get; set; }
        public long? BaseDocumentTypeCode { get; set; }
        public string BaseDocumentTypeName { get; set; }
        public long? BaseDocumentParentCode { get; set; }
        public string Summery { get; set; }
        public bool IsManualRialStore { get; set; }
        public bool OlnlyUpdated_Mabna { get; set; }
        public bool BaseRequire { get; set; }

        /// <summary>
        /// Returns true only when the query yields exactly one row. With no row, several rows, or a
        /// Code of zero or less, properties stay as they were and false comes back. A null
        /// connection means one is taken from ConnectionManager instead.
        /// </summary>
        public async Task<bool> SetChildAsync(SqlConnection connection = null)
        {
            if (!(Code > 0)) return false;
            // The inner join to v_MoadelBaFactorTypes drops a type whose CodeMoadel has no match
            // there, so the method returns false for it. The left join to the base type keeps the
            // row and yields null base columns when CodeSanadMabna has no match. Aliases give each
            // column the property name read below.
            string ws = " Select * from (" +
                                    "select ft.Moain_no_In, Ft.Hesab_No_In,ft.Moain_no_Out,Ft.Hesab_No_Out,ft.Moain_No_Tamam,ft.Hesab_No_Tamam, " +
                                    "                        ft.Name,ft.Code," +
                                    "IsEffectInventory = ft.StateMojodi ," +
                                    "StateInOut = ft.NoeeGardesh, IsManualRialStore = Ma.HasManualRialAnbar ,  ParentCode = ft.CodeMoadel, " +
                                    "CanSubmitDocument = ft.SabtSanad,ft.IsDoEditCode, CustomerMoainCode = ft.Moain_No_TarafH , " +
                                    "BaseDocumentTypeCode = ft.CodeSanadMabna, Summery = ft.Tozihat, " +
                                    "BaseDocumentTypeName = ft2.Name, IsSaleDocument=case when Ma.IsAnbar=0 then 1 else 0 end,ParentName=Ma.Name ,BaseRequire=ISNULL(ft.BaseRequire,0),BaseDocumentParentCode=ft2.CodeMoadel  " +
                                      "from FactorTypes ft  With(nolock) " +
                                    "Inner join v_MoadelBaFactorTypes Ma on Ma.Code=Ft.CodeMoadel " +
                                    " left join  FactorTypes ft2 on ft2.Code = ft.CodeSanadMabna " +
                                     " Where Ft.Code=" + Code + ")Q Where (1=1) ";
            var dataSet = connection == null
             ? await DataAccess.GetTempDataSetAsync(ConnectionManager.GetConnection(), ws)
             : await DataAccess.GetTempDataSetAsync(connection, ws);
            if (dataSet.Count == 1)
            {
                Code = DataAccess.GetFieldValue(dataSet, "Code", 0).ToLong();
                Name = DataAccess.GetFieldValue(dataSet, "Name", 0).ToString();
                IsEffectInventory = DataAccess.GetFieldValue(dataSet, "IsEffectInventory", 0).ToBool();
                StateInOut = DataAccess.GetFieldValue(dataSet, "StateInOut", 0).ToInt();
                ParentCode = DataAccess.GetFieldValue(dataSet, "ParentCode", 0).ToLong();
                // The parent name passes through Translate.GetValue before it is stored; the other
                // names are stored as read.
                ParentName = Translate.GetValue(DataAccess.GetFieldValue(dataSet, "ParentName", 0).ToStringEmpty());
                CanSubmitDocument = DataAccess.GetFieldValue(dataSet, "CanSubmitDocument", 0).ToBool();
                IsDoEditCode = DataAccess.GetFieldValue(dataSet, "IsDoEditCode", 0).ToBool();
                // IsSaleDocument is computed in SQL as 1 when the parent's IsAnbar is 0 and 0
                // otherwise, so for example IsAnbar 1 gives false.
                IsSaleDocument = DataAccess.GetFieldValue(dataSet, "IsSaleDocument", 0).ToBool();
                BaseDocumentTypeCode = DataAccess.GetFieldValue(dataSet, "BaseDocumentTypeCode", 0).ToLong();
                BaseDocumentTypeName = DataAccess.GetFieldValue(dataSet, "BaseDocumentTypeName", 0).ToStringEmpty();
                BaseDocumentParentCode = DataAccess.GetFieldValue(dataSet, "BaseDocumentParentCode", 0).ToLong();
                Summery = DataAccess.GetFieldValue(dataSet, "Summery", 0).ToStringEmpty();
                IsManualRialStore = DataAccess.GetFieldValue(dataSet, "IsManualRialStore", 0).ToBool();
                OlnlyUpdated_Mabna = DataAccess.GetFieldValue(dataSet, "OlnlyUpdated_Mabna", 0).ToBool();
                // ISNULL in the query turns a null BaseRequire into 0, so it reads as false.
                BaseRequire = DataAccess.GetFieldValue(dataSet, "BaseRequire", 0).ToBool();
                // The connection argument is passed on exactly as given, including null.
                CustomerMoain.Code = DataAccess.GetFieldValue(dataSet, "CustomerMoainCode", 0).ToLong();
                await CustomerMoain.SetChildAsync(connection);

                // Each account pairs a Moain column with a Hesab column: In for AccountStock, Out
                // for AccountSale and Tamam for AccountCostof. Both codes are set before that
                // account's SetChildAsync is awaited, and the four child loads run one after
                // another.
                AccountStock.Moain.Code = DataAccess.GetFieldValue(dataSet, "Moain_no_In", 0).ToLong();
                AccountStock.Tafsil.Code = DataAccess.GetFieldValue(dataSet, "Hesab_No_In", 0).ToLong();
                await AccountStock.SetChildAsync(connection);

                AccountSale.Moain.Code = DataAccess.GetFieldValue(dataSet, "Moain_no_Out", 0).ToLong();
                AccountSale.Tafsil.Code = DataAccess.GetFieldValue(dataSet, "Hesab_No_Out", 0).ToLong();
                await AccountSale.SetChildAsync(connection);

                AccountCostof.Moain.Code = DataAccess.GetFieldValue(dataSet, "Moain_No_Tamam", 0).ToLong();
                AccountCostof.Tafsil.Code = DataAccess.GetFieldValue(dataSet, "Hesab_No_Tamam", 0).ToLong();
                await AccountCostof.SetChildAsync(connection);

            }

            return dataSet.Count == 1;
        }

        /// <summary>
        /// Returns true when at least one factor row has a state equal to Code, so a count of 3
        /// gives true and 0 gives false. It always takes its connection from ConnectionManager and
        /// does not check Code first.
        /// </summary>
        public async Task<bool> HasTurnoverAsync()
        {
            string sqlcommand = " select count(*) from factor where state=" + Code.NullIf("null");
            long result = (await DataAccess.GetSqlResultAsync(ConnectionManager.GetConnection(), sqlcommand)).ToLong();
            return result > 0;
        }
    }
}
