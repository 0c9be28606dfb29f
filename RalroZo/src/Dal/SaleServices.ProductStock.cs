/*
 * Reads product inventory, stock, picture, price and detail data, and stages barcode-printing
 * rows, for the sale layer. Each method gets its SQL from SaleQuery or an inline string and runs
 * it through DataAccess on the connection from GetConnection. Year and branch scope come from
 * ConstManager.LoginInfo unless passed in. Several methods accept a product id with a hyphenated
 * part code, which they split before querying. GetProductShopDetailAsync chains other lookups: the
 * product row, an optional unit override, price statistics, store stock and a customer-specific
 * price. The barcode routine builds one batched command and hands back a generated Guid that
 * identifies its rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using RalroZo.Models;
using RalroZo.Utils;
using Newtonsoft.Json;
using Utils;
using System.Data.SqlClient;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {

        /// <summary>
        /// Looks up inventory by serial in one store for the logged-in year and keeps only the
        /// first row; when nothing matches it returns an empty ProductInventoryModel rather than
        /// null, so callers can read properties without a null check.
        /// </summary>
        public static async Task<ProductInventoryModel> GetProductInventoryBySerialAsync( string serialNumber, long storeCode)
        {
            var sqlCommand = SaleQuery.GetProductInventoryBySerialSql();

            var sqlParam = new
            {
                StoreCode = storeCode,
                SerialNumber = serialNumber,
                Year = ConstManager.LoginInfo.CurrentYear
            };

            var result = ( await DataAccess.GetTempDataSetAsync<ProductInventoryModel>(GetConnection(), sqlCommand , sqlParam)).FirstOrDefault();
            
            if(result == null )
                return new ProductInventoryModel();
                
            return result;
        }


        /// <summary>
        /// A product id may carry a part code after a hyphen, e.g. "1020-3" gives ProductId "1020"
        /// and PartCode 3; without a hyphen PartCode stays 0. Only the first two pieces are used,
        /// and the split values also reach GetProductInventoryByIdSql, so the SQL text itself can
        /// vary with the part code.
        /// </summary>
        public static async Task<List<ProductInventoryModel>> GetProductInventoryByIdAsync( string productId, long storeCode, long stateSerial)
        {
            long partCode = 0;
            if(productId.Contains("-"))
            {
                string[] data = productId.Split('-');
                productId = data[0];
                partCode = data[1].ToLong();
            }
            var sqlCommand = SaleQuery.GetProductInventoryByIdSql(productId,partCode);

            var sqlParam = new
            {
                Year = ConstManager.LoginInfo.CurrentYear,
                ProductId = productId,
                PartCode = partCode,
                StoreCode = storeCode,
                StateSerial = stateSerial
            };

            var result =  await DataAccess.GetTempDataSetAsync<ProductInventoryModel>(GetConnection(),sqlCommand,sqlParam);
                
            return result;
        }

        /// <summary>
        /// Filtering, sorting and paging are handed to the DataAccess overload. The query is scoped
        /// only by the logged-in branch code.
        /// </summary>
        public static async Task<List<ProductModel>> GetProductListAsync( string filter, string sort, int pageNo)
        {
            var sqlcommand = SaleQuery.GetProductListSql(false, "*");

            var sqlParam = new
            {
                BranchCode = ConstManager.LoginInfo.BranchCode
            };

            var result = await DataAccess.GetTempDataSetAsync<ProductModel>(GetConnection(),sqlcommand,pageNo,sort,filter,"*",sqlParam);

            return result;
        }

        /// <summary>
        /// The group, service flag and optional store shape the SQL text through GetProductItemsSql
        /// and are also sent as parameters. The pageNo default of -1 is passed through unchanged.
        /// </summary>
        public static async Task<List<ProductLiteWithBarcodeModel>> GetProductItemListAsync( long productGroupCode, bool service, long? storeCode = null, string filter = null, string sort = null, int pageNo = -1)
        {
            var sqlcommand = SaleQuery.GetProductItemsSql(productGroupCode, service,storeCode);

            var sqlParam = new
            {
                BranchCode = ConstManager.LoginInfo.BranchCode,
                ProductGroupCode= productGroupCode,
                StoreCode= storeCode
            };

            var result = await DataAccess.GetTempDataSetAsync<ProductLiteWithBarcodeModel>(GetConnection(),sqlcommand,pageNo,sort,filter,"",sqlParam);

            return result;
        }
        
        /// <summary>
        /// Reads the PicThumb column of the row whose Shenaseh equals the given id and converts the
        /// returned scalar to a byte array.
        /// </summary>
        public static async Task<byte[]> GetProductPictureAsync(string productId)
        {
            var sqlCommand = "SELECT PicThumb FROM kala WHERE Shenaseh = @Id";

            var result = (await DataAccess.GetSqlResultAsync(GetConnection(),sqlCommand, new{ Id= productId })).ToByteArray();

            return result;
        }
        
        #region Sale
        
        /// <summary>
        /// Assembles what a sale line needs for one product: unit name and code, last in and out
        /// prices, the price matching the document direction, store stock when a store is given,
        /// and a customer-specific price when a customer is given.
        /// </summary>
        public static async Task<ProductShopDetail2Model> GetProductShopDetailAsync(string productId, 
                                                                                long storeCode,
                                                                                bool isInput,
                                                                                long? customerCode = null,
                                                                                long? unitCode = null)
        {
            ProductShopDetail2Model result = new ProductShopDetail2Model();

            string sqlCommand = $@" 
                               SELECT K.Code, K.Unit, UnitName = U.Name, K.picThumb ,U.DecimalCount
                               FROM Kala K 
                               INNER JOIN Kala_Unit U on K.Unit = U.Code
                               WHERE Shenaseh = @Id";
                               
            // The part suffix is dropped for this lookup, so "1020-3" queries "1020". IndexOf > 0
            // means an id that starts with a hyphen is used as it is.
            var dataset = await DataAccess.GetTempDataSetAsync(GetConnection(),sqlCommand,new {Id=productId.IndexOf("-") > 0 ? productId.Split('-')[0] : productId});

            long productCode = DataAccess.GetFieldValue(dataset,"Code",0).ToLong();

            long mainUnit = DataAccess.GetFieldValue(dataset,"Unit",0).ToLong();

            string unitName = DataAccess.GetFieldValue(dataset,"UnitName",0).ToStringEmpty();

            long decimalCount = DataAccess.GetFieldValue(dataset,"DecimalCount",0).ToLong();

            // A unit that is not positive falls back to the product's main unit.
            if(unitCode.ToLong() <=0)
                unitCode = mainUnit;
         
            // For any other unit, the name and decimal count come from that unit's record, so the
            // stock rounding below follows the unit being sold in.
            if ( unitCode.ToLong() != mainUnit )
            {
                UnitModel unit = await GetUnitAsync(unitCode.ToLong());
                unitName =unit.Name;
                decimalCount=  unit.DecimalCount;
            }
            
            // The full id, part suffix included, is passed along with the resolved unit; leaving
            // the last argument null means no customer filter, unlike the customer lookup further
            // down.
            PriceStat2Model lastPrice =  await GetProductPriceStatByPropertyAsync(productCode, productId, unitCode.ToLong(), null, null);
                
            result.LastPriceIn = lastPrice.LastPriceIn;
            result.LastPriceOut = lastPrice.LastPriceOut;
            // LastFi uses the last purchase price for input documents and the last sale price
            // otherwise.
            result.LastFi = isInput ? lastPrice.LastPriceIn  : result.LastPriceOut;
            result.UnitName=unitName;
            result.UnitCode = unitCode.ToLong();
            
            // With no store, StoreStock keeps its default value.
            if (storeCode > 0 )
            {
                decimal stock =  await GetProductStockAsync(productCode, productId ,unitCode.ToLong(), storeCode,"","");

                // Units with no decimal places get whole quantities, e.g. 12.75 becomes 12;
                // Math.Floor rounds negatives down, so -2.5 becomes -3.
                if(decimalCount == 0 )
                    stock = Math.Floor(stock);

                result.StoreStock = stock;
            }
            
            // The customer price also follows the document direction, taking the in-price for
            // input documents and the out-price otherwise.
            if (customerCode.ToLong() > 0)
            {
                PriceStat2Model lastFiCustomer = await GetProductPriceStatByPropertyAsync(productCode, productId, unitCode.ToLong(), null, customerCode);
                result.LastPriceCustomer = isInput ? lastFiCustomer.LastPriceIn  : lastFiCustomer.LastPriceOut;
            }

            return result;
        }

        /// <summary>
        /// Returns the stock quantity of a product, in one unit and store, up to a point in time.
        /// The product code is resolved from the id when it is not positive. The optional
        /// connection is used both for that lookup and for the stock query, so a caller can keep
        /// the work on its own connection.
        /// </summary>
        public static async Task<decimal> GetProductStockAsync( long? productCode, string productId, long unitCode, long storeCode, 
                                                                string toDate, string toTime, SqlConnection connection = null)
        {
            long partCode = 0;
            if(productId.IndexOf("-") > 0)
            {
                partCode = productId.Split('-')[1].ToLong();
                productId = productId.Split('-')[0];
            }
            
            
            if(productCode.ToLong() <= 0 )
            {
                productCode = await GetProductCodeAsync(productId,connection);
            }

            // An empty date means stock as of now. A date without a time is taken to the end of
            // that day, so date D becomes "D 23:59:59" and the whole day's movements count.
            DateTime? toDateEn;
            if ( toDate.IsEmpty() ) 
                toDateEn = DateTime.Now;
            else 
            {
                if ( toTime.IsEmpty() ) 
                    toTime = "23:59:59";

                toDateEn = DateExtensions.GetSystemDate(toDate + " " + toTime);

            }
                
            // The SQL text depends on whether a part code was given.
            string sqlCommand = SaleQuery.GetProductStockSql(partCode);
            
            object result =  await DataAccess.GetSqlResultAsync(GetConnection(connection),sqlCommand,new 
            {
                StoreCode = storeCode,
                Year = ConstManager.LoginInfo.CurrentYear,
                ProductCode = productCode,
                UnitCode = unitCode,
                PartCode = partCode,
                toDateEn = toDateEn
            });

            return result.ToDecimal();
        }


        #endregion

        /// <summary>
        /// Returns a product's stock grouped by store for an explicit year rather than the login
        /// year, with optional property filters.
        /// </summary>
        public static async Task<List<ProductStockGrpStore>> GetProductStockGrpStoreAsync(long? productCode, string productId, long year, string filter, string sort, int pageNo, List<CodeNameModel> propertyList, bool isEffective = true)
        {
            long partCode = 0;
            if(productId.IndexOf("-") > 0)
            {
                partCode = productId.Split('-')[1].ToLong();
                productId = productId.Split('-')[0];
            }
            
            
            if(productCode.ToLong() <= 0 )
            {
                // No connection is passed here, so the code lookup runs on the default connection.
                productCode = await GetProductCodeAsync(productId,null);
            }
            
            var sqlParam = new Dictionary<string, object>
            {
                {"ProductCode", productCode},
                {"PartCode", partCode},
                {"Year", year}
            };
   
            // Each property becomes a parameter named "Property0" plus its Code, holding its Name;
            // Code 3 gives "Property03". The same list goes to GetProductStockGrpStoreSql so the
            // text can reference those names. A duplicate code makes Dictionary.Add throw
            // ArgumentException.
            if ( propertyList != null )
            {
                for (int i = 0; i < propertyList.Count; i++)
                    sqlParam.Add("Property0" + propertyList[i].Code, propertyList[i].Name);
            }
            
            var sqlCommand = SaleQuery.GetProductStockGrpStoreSql(productCode.ToLong(),partCode,isEffective,propertyList);

            var result =  await DataAccess.GetTempDataSetAsync<ProductStockGrpStore>(GetConnection(),sqlCommand,pageNo,sort,filter,"",sqlParam);

            return result;
        }
        
        /// <summary>
        /// Builds the stock-as-of moment from the given date plus the current clock time, so stock
        /// is counted up to this moment of that day.
        /// </summary>
        public static async Task<List<ProductWithStockModel>> GetProductListWithStockAsync( long storeCode, string date, string filter, string sort, int pageNo)
        {
            var now = DateExtensions.GetFullTime(DateTime.Now);
            date = date + " " + now.Trim(); 

            var sqlParam = new
            {
                StoreCode = storeCode,
                Date = DateExtensions.GetSystemDate(date),
                Year = ConstManager.LoginInfo.CurrentYear
            };

            string sqlCommand = SaleQuery.GetProductListWithStockSql();

            var result = await DataAccess.GetTempDataSetAsync<ProductWithStockModel>(GetConnection(),sqlCommand,pageNo,sort,filter,"",sqlParam);
            
            return result;
        }

        /// <summary>
        /// Stages barcode print rows under a new Guid and returns that Guid as text in ReturnValue.
        /// An empty product list returns Result false with a message and writes nothing.
        /// </summary>
        public static async Task<ResultModel> InsertTempBarcodeAsync(long? PriceListCode, long? DiscountListCode, List<PrintBarcodeModel> Product)
          {
              ResultModel returnValue = new ResultModel();
              
              if ( Product.Count == 0 )
              {
                  returnValue.Result = false;
                  returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoProductImported.Message);
                  return returnValue;
              }
             
              var priceList = new List<PriceModel>();
              
              var discountList = new List<ProductDiscountModel>();

              Guid id = Guid.NewGuid();
              
              decimal price = 0;

              // Prices are loaded only for a positive price-list code, and discounts only when the
              // discount code is positive as well. A null code compares false, so it skips both
              // loads and every price stays 0.
              if ( PriceListCode > 0 )
              {
                  priceList = await GetPriceListAsync(0, 0, 0, 0, "", "", -1, null, false);
                  if ( DiscountListCode > 0 ) 
                      discountList = await GetProductDiscountAsync(DateTime.Now, PriceListCode.ToLong());
              }
              
              // Rows older than one hour are removed in the same batch that inserts the new rows.
              string sqlCommand = "DELETE _TempPrintBarcode WHERE CreateDate < DATEADD(HH,-1,GETDATE()) ";

              var sqlParam = new Dictionary<string, object>
              {
                  {"Id", id}
              };

              int index = 0;
                            
              foreach (PrintBarcodeModel printBarcode in Product)
              {
                  if ( PriceListCode > 0 )
                  {
                      // Matching is by product code and part code. Price columns 1 to 6 follow the
                      // list code; a code above 6, or no matching row, gives 0.
                      var productPriceList = priceList.Where(x => x.ProductCode == printBarcode.ProductCode &&
                                                                      x.CodePart == printBarcode.PartCode).FirstOrDefault();
                      
                      price = productPriceList == null ? 0 : PriceListCode switch
                      {
                          0 => productPriceList.Price0,
                          1 => productPriceList.Price1,
                          2 => productPriceList.Price2,
                          3 => productPriceList.Price3,
                          4 => productPriceList.Price4,
                          5 => productPriceList.Price5,
                          6 => productPriceList.Price6,
                          _ => 0

                      };

                      // A percent discount is rounded to the base currency decimals before it is
                      // subtracted: price 1000, discount 15, 0 decimals gives 1000 - 150 = 850.
                      // Any other type subtracts the discount as a fixed amount.
                      if ( discountList.Count > 0 )
                      {
                          ProductDiscountModel productDiscount =
                              discountList.Where(x => x.ProductCode == printBarcode.ProductCode &&
                                                      x.CodePart == printBarcode.PartCode).FirstOrDefault();
                          if (productDiscount != null)
                          {
                              if (productDiscount.DiscountType == EnumManager.DiscountType.Percent.ToInt())
                                  price = price - Math.Round((decimal)productDiscount.Discount * price / 100,
                                      ConstManager.LoginInfo.BaseCurrencyDecimalCount);
                              else
                                  price = price - (decimal)productDiscount.Discount;
                          }
                      }
                  }
                  // Product code and count are written into the SQL text, while barcode and price
                  // travel as parameters; the index keeps names unique per row, as in @Barcode0,
                  // @Price0, @Barcode1.
                  sqlCommand += " \r\n" +
                      $@" 
                       INSERT INTO _TempPrintBarcode(Id, ProductCode, BarcodeCount, Barcode, Price)
                       VALUES(@Id, {printBarcode.ProductCode}, {printBarcode.BarcodeCount}, @Barcode{index}, @Price{index})";

                  sqlParam.Add("Barcode" + index, string.IsNullOrEmpty(printBarcode.Barcode) ? null : printBarcode.Barcode);
                  // A price that is not positive is stored as NULL, including one pushed below
                  // zero by a discount; an empty barcode is likewise stored as NULL.
                  sqlParam.Add("Price" + index, price > 0 ? (object)price : null);
                  index++;
              }
              
              // The cleanup and every insert run as one command through
              // ExecuteCommandWithTranAsync, with the shared Id parameter tying all rows to the
              // returned Guid.
              await DataAccess.ExecuteCommandWithTranAsync(GetConnection(),sqlCommand,sqlParam);
            
            returnValue.ReturnValue = id.ToString();
            return returnValue;
          }
        
        #region private methods

        /// <summary>
        /// Fills missing ledger and cost codes on a service product from four config entries. Only
        /// null properties are set, so values the caller supplied, including 0, are kept.
        /// </summary>
        public static async Task SetServiceDefaultSettingAsync(ProductParamModel product)
        {
            var configNameList = new List<string>(); 
            configNameList.Add("MoainService");
            configNameList.Add("TafsilService");
            configNameList.Add("CostCenterService");
            configNameList.Add("ProjectService");

            
            var configResult = await GeneralServices.GetConfigArrayAsync(configNameList, false, null);

            if ( product.MoainCode == null )
                product.MoainCode = configResult.Find(x => x.Param == "MoainService").Value.ToLong();

            if ( product.TafsilCode == null )
                product.TafsilCode = configResult.Find(x => x.Param == "TafsilService").Value.ToLong();

            if ( product.CostCenterCode == null )
                product.CostCenterCode = configResult.Find(x => x.Param == "CostCenterService").Value.ToLong();

            if ( product.ProjectCode == null )
                product.ProjectCode = configResult.Find(x => x.Param == "ProjectService").Value.ToLong();
            
        }
        #endregion
        
    }
}
