/*
 * Bindable state of one barcode scan: the scanned text, its silo number, and a text naming the
 * silos low on stock. Every setter raises PropertyChanged. Dispose resets only Barcode and
 * BucketNo, leaves LowStock as it is, and can be called repeatedly.
 */
using System;

namespace CustomScale.Business.PropertyUI
{
    /// <summary>
    /// 条码扫描：扫到的条码与料仓号、库存低于缺料值的料仓；Dispose 清除扫描结果
    /// </summary>
    public class BarcodeNotify : PropertyNotify, IDisposable
    {
        private string barcode = "";
        public string Barcode
        {
            get { return barcode; }
            set { barcode = value; OnPropertyChanged("Barcode"); }
        }

        private int bucketNo;
        public int BucketNo
        {
            get { return bucketNo; }
            set { bucketNo = value; OnPropertyChanged("BucketNo"); }
        }

        private string lowStock = "";
        /// <summary>
        /// 缺料的料仓号
        /// </summary>
        public string LowStock
        {
            get { return lowStock; }
            set { lowStock = value; OnPropertyChanged("LowStock"); }
        }

        public void Dispose()
        {
            Barcode = "";
            BucketNo = 0;
        }
    }
}
