/*
 * Utility helpers that convert data between JSON, dynamic expando objects, DataTables,
 * dictionaries and typed models, import and export Excel sheets, build and extract in-memory zip
 * archives, read values from a pipe-delimited parameter string, and probe for internet access.
 * Most conversions use a Json.NET round trip, so their results follow Json.NET's usual rules for
 * property names and types. The methods are static and share no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using ClosedXML.Excel;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TextExtensions=Utils.TextExtensions;

namespace Utils
{
  public class TeamTools
  {
    /// <summary>
    /// Serializes the list and hands the JSON to GetTempDataSetFromJson, so each element becomes an
    /// expando holding its serialized properties; elements must serialize to JSON objects.
    /// </summary>
    public static List<dynamic> GetTempDataSetFromList<T>(List<T> list)
    {
      var json = JsonConvert.SerializeObject(list);
      return GetTempDataSetFromJson(json);
    }

    public static dynamic GetFromJson(string json)
    {
      // Only the top-level object is flattened; nested objects and arrays stay as Json.NET token
      // values inside the expando.
      var dict = JsonConvert.DeserializeObject<System.Collections.Generic.IDictionary<string, object>>(json);
      return dict.Aggregate(new ExpandoObject() as IDictionary<string, Object>,(a, p) => 
      {
        a.Add(p.Key, p.Value); 
        return a;
      });
    }

    public static List<dynamic> GetTempDataSetFromJson(string json)
    {
      // The JSON must be an array of objects; each object becomes one expando in the returned
      // list, in the same order.
      var dict1 = JsonConvert.DeserializeObject<List<System.Collections.Generic.IDictionary<string, object>>>(json);

      var dList = new List<dynamic>();
      foreach (var x in dict1)
      {
        dynamic dict11 = x.Aggregate(new ExpandoObject() as IDictionary<string, Object>,(a, p) => 
        {
          a.Add(p.Key, p.Value); 
          return a;
        });	
        dList.Add(dict11);
      }
      return dList;
    }

    public static DataTable GetTempDataTableFromJson(string json)
    {
      DataTable dt = JsonConvert.DeserializeObject<DataTable>(json);
      return dt;
    }

    public static Dictionary<string, object> GetDictionary(object model)
    {
      Dictionary<string, object> result = new Dictionary<string, object>();
      var props = model.GetType().GetProperties();
      foreach (var prop in props)
      {
        // Keeps strings, byte arrays and every property type that is not a class (value types,
        // enums, interfaces); other reference-typed properties are skipped.
        if (prop.PropertyType == typeof(string) || !prop.PropertyType.IsClass || prop.PropertyType == typeof(byte[]))
          result.Add(prop.Name, prop.GetValue(model));
      }
      return result;
    }
    
    public static T MappingModel<T>(object sourceObject)
    {
      if (sourceObject == null)
      {
        return default(T);
      }
      // Copies through JSON, so only properties that serialize and whose names match on T are
      // carried over; a null source gives default(T).
      return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(sourceObject));
    }

    public static List<T> MappingModelList<T>(IEnumerable<object> sourceObject)
    {
      if (sourceObject == null)
      {
        return null;
      }
      // Same JSON round trip as MappingModel, applied to the whole sequence, except that a null
      // source returns null rather than an empty list.
      return JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(sourceObject));
    }

     public static DataTable ImportExcel(byte[] fileBytes)
     {
         using (var ms = new MemoryStream(fileBytes))
         {
             using (var workBook = new XLWorkbook(ms))
             {
                 var workSheet = workBook.Worksheet(1);
                 var dt = new DataTable();
                 bool firstRow = true;
                 var colCount = 0;
                 // The first row sets the lowercased column names and the column count; each later
                 // row is read only across that many cells, so data beyond the header width is
                 // dropped.
                 foreach (var row in workSheet.Rows())
                 {
                     if (firstRow)
                     {
                         firstRow = false;
                         colCount = row.Cells().Count();
                         foreach (var cell in row.Cells())
                         {
                             // DataTable rejects duplicate column names, so two headers that match
                             // after lowercasing make the import throw.
                             dt.Columns.Add(cell.Value.ToString().ToLower());
                         }
                     }
                     else
                     {
                         dt.Rows.Add();
                         var i = 0;
                         foreach (var cell in row.Cells(1, colCount))
                         {
                             // Every value is stored as its string form, whatever its type in the
                             // sheet.
                             dt.Rows[dt.Rows.Count - 1][i] = cell.Value.ToString();
                             i++;
                         }
                     }
                 }
                 return dt;
             }
         }
     }

     public static void ExportExcel(DataTable dataTable, string outFile)
     {
         using (XLWorkbook wb = new XLWorkbook())
         {
             var nameWorkSheet = Path.GetFileNameWithoutExtension(outFile);
             // The sheet is always named "sheet1" and, together with the workbook, set to
             // right-to-left layout.
             var ws = wb.AddWorksheet(dataTable , "sheet1");
             ws.RightToLeft = true;
             wb.RightToLeft = true;
             wb.SaveAs(outFile);
         }
     }

     public static byte[] ZipFile(byte[] fileBytes, string fileName, string password = null)
     {
         using (MemoryStream msInput = new MemoryStream(fileBytes))
         {
             // UTF-8 is used for entry names so that names outside ASCII survive.
             using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(Encoding.UTF8))
             {
                 using (MemoryStream msOutput = new MemoryStream())
                 {
                     if (password.IsNotEmpty())
                     {
                         // Set before the entry is added so that the password applies to it.
                         zip.Password = password;
                     }
                     // The entry reads from msInput when the archive is saved, which is why the
                     // input stream stays open until after Save.
                     zip.AddEntry(fileName, msInput);
                     zip.Save(msOutput);
                     return msOutput.ToArray();
                 }
             }
         }
     }

     public static byte[] ZipFile(List<string> filePathList, string password = null)
     {
         using (MemoryStream msOutput = new MemoryStream())
         {
             using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(Encoding.UTF8))
             {
                 if (password.IsNotEmpty())
                 {
                     zip.Password = password;
                 }
                 // Files are flattened into the archive root, so two paths with the same file name
                 // clash.
                 zip.AddFiles(filePathList, false, "");
                 zip.Save(msOutput);
                 return msOutput.ToArray();
             }
         }
     }

     public static void ZipExtractFile(byte[] fileBytes, string physicallyAddress, string password = null, string fileName = null)
     {
         using(MemoryStream ms = new MemoryStream(fileBytes))
         {
             using (var zip = Ionic.Zip.ZipFile.Read(ms))
             {
                 if (password.IsNotEmpty())
                 {
                     zip.Password = password;
                 }

                 // Renaming happens only for a single-entry archive; with more entries fileName is
                 // ignored.
                 if (zip.Entries.Count == 1 && fileName.IsNotEmpty())
                 {
                     zip.Entries.First().FileName = fileName;
                 }

                 // Example: base "out" becomes the full path of out plus a trailing separator, so
                 // an entry "../x.txt" resolves outside it and fails the StartsWith check.
                 var baseFolder = Path.GetFullPath(string.IsNullOrEmpty(physicallyAddress) ? "." : physicallyAddress);
                 if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                 {
                     baseFolder += Path.DirectorySeparatorChar;
                 }
                 // All entries are checked before ExtractAll runs, so a bad entry stops the
                 // extraction before any file is written.
                 foreach (var entry in zip.Entries)
                 {
                     var targetPath = Path.GetFullPath(Path.Combine(baseFolder, entry.FileName));
                     if (!targetPath.StartsWith(baseFolder, StringComparison.Ordinal))
                     {
                         throw new InvalidDataException("Zip entry path is outside the extraction folder: " + entry.FileName);
                     }
                 }
                 zip.ExtractAll(physicallyAddress, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
             }
         } 
     } 

    public static string GetParameterValue(string parameters, string paramName)
    {
      if (parameters.IsEmpty())
      {
        return string.Empty;
      }
      // Matches names case-insensitively. Example: "a=1|b=x=y" with paramName "B" returns "x=y",
      // because only the first '=' separates the name from the value.
      var q = parameters.Split('|').FirstOrDefault(x => x.Split('=')[0].ToLower() == paramName.ToLower());
      if (q != null)
        return q.Substring(q.IndexOf("=", StringComparison.Ordinal) + 1);
      return string.Empty;
    }

     public static bool IsInternetConnected()
     {
       try
       {
         var myRequest = (HttpWebRequest)WebRequest.Create("https://www.google.com");
         // Three-second timeout; a timeout, DNS failure or non-success status raises an exception
         // and ends in false.
         myRequest.Timeout = 3000;
         using (var myResponse = (HttpWebResponse)myRequest.GetResponse())
         {
           HttpStatusCode returnCode = myResponse.StatusCode;
           return returnCode.ToString().Equals("OK");
         }
       }
       catch
       {
         return false;
       }
     }
  }
}
