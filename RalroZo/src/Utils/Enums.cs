namespace RalroZo.Utils
{
    public static class Enums
    {
        /// <summary>
        /// نوع بارکد کالا (ConstManager.BarcodeType: 0 غیرفعال، 2 بارکد عددی)
        /// </summary>
        public enum BarcodeType
        {
            None = 0,
            Barcode = 2
        }
    }
}
