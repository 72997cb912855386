/*
 * Disposes the value if it is an OptAmfArray or OptAmfObject and ignores anything else, including
 * null.
 */
namespace Interlace.Amf.Extended
{
    public class AmfDisposer
    {
        public static void Dispose(object val)
        {
            var optArr = val as OptAmfArray;
            if (optArr != null)
            {
                optArr.Dispose();
            }

            var amfObj = val as OptAmfObject;
            if (amfObj != null)
            {
                amfObj.Dispose();
            }
        }
    }
}
