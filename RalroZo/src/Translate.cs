/*
 * Keeps an in-memory map of translations keyed by language and token, filled from the Gn_DicTokens
 * and Gn_Dic tables, and manages those tables and the language list. LoadDictionaryAsync builds a
 * fresh map and swaps it into TokenList under TokenLock, and GetValue reads the map under the same
 * lock to translate a token for the current language. GetValue inserts a token it has never seen
 * into Gn_DicTokens and adds it to the map with a null value, so it is written only once until the
 * next reload.
 */
namespace RalroZo
{
    #region References

    using RalroZo.Dal;
    using RalroZo.Models;
    using RalroZo.Utils;
    using ObvoMex.Utils;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Transactions;
    using System.Xml.Linq;
    using global::Utils;
    using static global::Utils.TextExtensions;

    #endregion

    public class Translate
    {
        #region Properties

        /// <summary>
        /// Keys are a language code, a '|' and a token, such as fa|Save; GetValue adds keys with an
        /// empty language part for unknown tokens, and its lookups rely on every key containing
        /// '|'.
        /// </summary>
        public static Dictionary<string, string> TokenList = new Dictionary<string, string>();

        /// <summary>
        /// Guards each read and swap of TokenList inside this class; the field is public, so access
        /// from other code is not covered by it.
        /// </summary>
        private static readonly object TokenLock = new object();

        #endregion

        #region Methods

        /// <summary>
        /// Returns the translation of token for the current language, or token itself when no entry
        /// exists for that language; an empty token gives an empty string.
        /// </summary>
        public static string GetValue(string token)
        {
            if (token.IsEmpty()) return string.Empty;
            bool exists;
            lock (TokenLock)
                exists = TokenList.Any(x => x.Key.Split('|')[1].Trim() == token.ConvertArabicToPersian().Trim());
            if (exists)
            {
                // Language falls back from the logged-in user's setting to the lang cookie and
                // then to fa.
                var lang = ConstManager.LoginInfo?.Language ?? CookieManager.GetValue("lang") ?? "fa";
                // The key uses the token as given, so en and Save give en|Save; a found key whose
                // value is null returns null rather than the token.
                var key = lang + "|" + token;
                lock (TokenLock)
                    if (TokenList.TryGetValue(key, out var value))
                        return value;
            }
            else
            {
                //اضافه کردن توکن به جدول توکن ها
                var sqlCommand = "INSERT INTO Gn_DicTokens(Token) VALUES(" + token.QuotedNullIf("null") + ")";
                // RequiresNew runs the insert in its own transaction, apart from any ambient one;
                // the scope completes only if result.Result is still true, and a thrown error sets
                // it false so the insert is rolled back.
                using (TransactionScope scope =
                    new TransactionScope(TransactionScopeOption.RequiresNew))
                {
                    ResultModel result = new ResultModel();
                    try
                    {
                        DataAccess.ExecuteCommandAsync(ConnectionManager.GetConnection(), sqlCommand)
                            .GetAwaiter()
                            .GetResult();
                    }
                    catch
                    {
                        result.Result = false;
                    }

                    if (result.Result)
                        scope.Complete();
                }

                //اضافه کردن توکن به لیست توکن ها جهت ارور ندادن برنامه
                try
                {
                    // Adding "|" plus token makes later calls see the token as existing, so it is
                    // not inserted again; Add throws if the key is already present, and the empty
                    // catch ignores that.
                    lock (TokenLock)
                        TokenList.Add("|" + token, null);
                }
                catch
                {
                }
            }

            return token;
        }

        public static async Task LoadDictionaryAsync()
        {
            // Built apart from TokenList and assigned in one step under the lock, so GetValue sees
            // either the old map or the new one, never a half-filled one.
            var newList = new Dictionary<string, string>();
            var sqlCommand = @"
                               SELECT Name = T1.Token,
                                      Value = Translate,
                                      Lang 
                               FROM Gn_DicTokens T1 
                               LEFT JOIN  Gn_Dic T2 ON T2.TokenCode = T1.Code ";

            var result = await DataAccess.GetTempDataSetAsync<DictionaryItemModel>(ConnectionManager.GetConnection(), sqlCommand);

            foreach (var item in result)
            {
                try
                {
                    // The left join also returns tokens that have no translation; a duplicate key
                    // makes Add throw, and the catch keeps the first value.
                    newList.Add(item.Lang.ToStringEmpty().ToLower() + "|" + item.Name, item.Value);
                }
                catch
                {
                    // ignored
                }
            }

            lock (TokenLock)
                TokenList = newList;

        }

        public static async Task<List<LanguageModel>> LoadLanguageAsync()
        {
            SqlConnection connection = ConnectionManager.GetConnection();
            // Reads every language row from the Gn_Language table of the database named in the
            // query, ordered by Name.
            string sqlCommand = @"SELECT * FROM ValtelixPlusExtDbApp..Gn_Language ORDER BY Name";
            List<LanguageModel> result = await DataAccess.GetTempDataSetAsync<LanguageModel>(connection, sqlCommand);
            return result;
        }

        public static async Task<List<DictionaryItemModel>> GetDictionaryListAsync(string languageCode)
        {
            // Lists every token with its translation in languageCode, or with a null Value when
            // that language has none.
            var sqlCommand = @" 
                                SELECT TokenCode = Tk.Code
                                      ,Name = Tk.Token
                                      ,Value = Dic.Translate 
                                FROM Gn_DicTokens Tk 
                                LEFT JOIN ( 
                                            SELECT * FROM Gn_Dic WHERE Lang = " + languageCode.QuotedNullIf("null") + @"
                                          ) Dic on Tk.Code = Dic.TokenCode 
                                ORDER BY Dic.Translate";

            var result = await DataAccess.GetTempDataSetAsync<DictionaryItemModel>(ConnectionManager.GetConnection(), sqlCommand);

            // Sorts again in memory by Value; OrderBy is stable and puts null values before all
            // others.
            result = result.OrderBy(x => x.Value).ToList();
            return result;
        }

        public static async Task<ResultModel> InsertLanguageAsync(string name, string fullName)
        {
            ResultModel returnValue = new ResultModel();
            // If the name already exists, the method returns Result false with the
            // duplicate-language message and inserts nothing.
            string sqlCommand = @" SELECT COUNT(*) FROM Gn_language WHERE Name = " + name.QuotedNullIf("null");
            int count = (await DataAccess.GetSqlResultAsync(ConnectionManager.GetConnection(), sqlCommand)).ToInt(-1);

            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DuplicateLanguage.Message);
                return returnValue;
            }

            sqlCommand = @" INSERT INTO Gn_language(Name,FullName) VALUES(" + name.QuotedNullIf("null") + "," + fullName.QuotedNullIf("null") + ")";
            await DataAccess.ExecuteCommandAsync(ConnectionManager.GetConnection(), sqlCommand);
            // After the insert, the ResultModel is returned as constructed, without setting
            // Result.
            return returnValue;
        }

        public static async Task InsertDictionaryAsync(List<DictionaryItemModel> DictionaryItems, string LanguageCode)
        {
            // The batch first deletes every translation of the language and then inserts one row
            // per item with a non-null Value, so the list replaces the whole set; single quotes
            // become backticks. For items (5, Save) and (7, null), only token 5 gets a row.
            var sqlCommand = "DELETE Gn_Dic WHERE lang = @LanguageCode";
            foreach (DictionaryItemModel item in DictionaryItems.Where(x => x.Value != null))
                sqlCommand += string.Format(@" INSERT INTO Gn_Dic(Lang,TokenCode,Translate) VALUES(@LanguageCode,{0},N'{1}')", item.TokenCode, item.Value.Replace("'", "`"));

            // The whole batch goes in one call, with LanguageCode bound as a parameter.
            await DataAccess.ExecuteCommandWithTranAsync(ConnectionManager.GetConnection(), sqlCommand, new { LanguageCode = LanguageCode.ToStringEmpty() });
        }

        public static async Task InsertToGn_DicTokens()
        {
            var strBuilder = new StringBuilder();
            // Takes every element named string from MobileArabicTokens.xml under the web root; its
            // text is the token and its name attribute is the key.
            var xmlPath = Path.Combine(ContextManager.WebRootPath, "MobileArabicTokens.xml");
            var xmlDocs = XDocument.Load(xmlPath);
            var elements = xmlDocs.Document.Root.DescendantNodes().OfType<XElement>();
            var tokens = elements.Where(x => x.Name == "string").ToList();
            int updateCouter = 0, insertCouter = 0;
            foreach (var item in tokens as List<XElement> )
            {
                var token = item.Value.ToStringEmpty();
                var key = item.Attribute("name").Value.ToStringEmpty();
                string sqlCommand = @"
                    SELECT COUNT(*) 
                      FROM Gn_DicTokens 
                     WHERE Token = @Token";
                // Existence is checked against the table before any of the batch runs, so a token
                // repeated in the file yields more than one INSERT.
                if ((await DataAccess.GetSqlResultAsync(ConnectionManager.GetConnection(), sqlCommand, new {Token = token})).ToLong() > 0)
                {
                    strBuilder.Append($@"
                    UPDATE Gn_DicTokens
                       SET [Key] = {key.QuotedNullIf("null")}
                     WHERE Token = {token.QuotedNullIf("null")}
                    ");
                    updateCouter++;
                }
                else
                {
                    strBuilder.Append($@"
                    INSERT INTO Gn_DicTokens
                               (Token
                               ,[Key])
                         VALUES 
                               ({token.QuotedNullIf("null")}
                               ,{key.QuotedNullIf("null")})
                    ");
                    insertCouter++;
                }
            }

            // All the UPDATE and INSERT statements run together in one call at the end.
            await DataAccess.ExecuteCommandWithTranAsync(ConnectionManager.GetConnection(), strBuilder.ToString());
        }

        #endregion
    }
}
