/*
 * Decodes a list of sales from an AMF reply and exposes their ids as an int array.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class GetSalesResponse : RemoteMessage
    {
        public SaleMessage[] sales;

        public GetSalesResponse(SaleMessage[] sales)
        {
            this.sales = sales;
        }

        public GetSalesResponse() {}

        /// <summary>
        /// Builds a new array on every read, copying saleId from each sale in order; sales with ids
        /// 5 and 9 give [5, 9], and a null sales array throws NullReferenceException.
        /// </summary>
        public int[] saleIds
        {
            get
            {
                int[] ids = new int[sales.Length];
                for (int i = 0; i < ids.Length; i++)
                {
                    ids[i] = sales[i].saleId;
                }
                return ids;
            }
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            sales = GetArray<SaleMessage>(source, "sales", true);
        }

        public override string ToString()
        {
            return string.Format("GetSalesResponse:\n sales: {0}\n", SolleTo.Utils.ArrayUtils.ArrayToString(sales, "\n\t"));
        }
    }
}
