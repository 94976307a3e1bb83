/*
 * Keeps the currently selected chip description and loads it from a row of the DataSet table named
 * by BaseAtt.IspDbTableName. getCurrentIC creates an empty IC_Information on first use, and
 * SelectNewIC fills that same object in place, so references handed out earlier see the new
 * values. A failed lookup or conversion logs the exception and returns false, leaving the fields
 * assigned before the failure changed and the rest at their old values.
 */
using System;
using BaseLib;
using System.Data;

namespace JalvoDex.Utiles
{
    public class IspIcMessage
    {
        private IC_Information currentIC = null;

        /// <summary>
        /// 得到当前数据
        /// </summary>
        /// <returns></returns>
        public IC_Information getCurrentIC()
        {
            if (null == currentIC)
                currentIC = new IC_Information();

            return currentIC;
        }
        /// <summary>
        /// 选中一行ic数据
        /// </summary>
        /// <param name="ICName"></param>
        public bool SelectNewIC(string ICName, DataSet ds)
        {
            try
            {
                if (null == currentIC)
                    currentIC = new IC_Information();
                //按照名字查找
                DataRow[] Select = ds.Tables[BaseAtt.IspDbTableName].Select("ICName ='" + (ICName ?? string.Empty).Replace("'", "''") + "'");
                // Only the first match is used; no match throws IndexOutOfRangeException, which
                // the catch below handles.
                currentIC.ICName = (string)Select[0]["ICName"];
                currentIC.ICType = Select[0]["ICType"].ToString();
                currentIC.ICWafer = Select[0]["ICWafer"].ToString();
                currentIC.ICIfbName = Select[0]["ICIfbName"].ToString();
                currentIC.ICFrequency = Convert.ToUInt32(Select[0]["ICFrequency"].ToString());
                currentIC.ICBaseAdress = Convert.ToUInt32(Select[0]["ICBaseAdress"].ToString());
                currentIC.ICRomSize = Convert.ToUInt32(Select[0]["ICRomSize"].ToString());
                currentIC.RealICRomSize = Convert.ToUInt32(Select[0]["RealICRomSize"].ToString());
                currentIC.ICCore = (string)Select[0]["ICCore"];
                // Frame bytes are stored as hex text, e.g. "AA" gives 0xAA.
                currentIC.FrameHead = Convert.ToByte(Select[0]["FrameHead"].ToString(), 16);
                currentIC.FrameTail = Convert.ToByte(Select[0]["FrameTail"].ToString(), 16);
                // Direct casts require these columns to hold int values; any other type throws
                // InvalidCastException.
                currentIC.DataLength = (int)Select[0]["DataLength"];
                currentIC.CheckType = Select[0]["CheckType"].ToString();
                currentIC.DefaultBaud = Convert.ToUInt32(Select[0]["DefaultBaud"]);
                currentIC.HandshakeTime = (int)Select[0]["HandshakeTime"];
                currentIC.OverTime = (int)Select[0]["OverTime"];

                currentIC.CRCFunction = Select[0]["CRCFunction"].ToString();
            }
            catch (Exception e)
            {
                BaseLib.Log.LOGE(e);
                return false;
            }
            return true;
        }

    }
}
