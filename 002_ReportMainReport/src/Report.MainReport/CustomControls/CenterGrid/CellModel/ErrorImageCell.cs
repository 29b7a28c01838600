/*
 * An image cell that carries an Int64 error code as well as the tip it inherits from ImageCell.
 * Setting SourceCode raises a property-change notification named "SourceCode".
 */
using System;

namespace Report.MainReport.CustomControls.CenterGrid.CellModel
{
    /// <summary>
    /// 报错图像类
    /// </summary>
    public class ErrorImageCell : ImageCell
    {
        /// <summary>
        /// 错误code
        /// </summary>
        private Int64 ErrorCode;
        /// <summary>
        /// 错误code属性
        /// </summary>
        public Int64 SourceCode
        {
            get { return ErrorCode; }
            set { ErrorCode = value; OnpropertyChanged("SourceCode"); }
        }

        public ErrorImageCell(Int64 code, string tip)
            :base()
        {
            // Both values go through their property setters, so construction raises the same
            // change notifications as later assignments.
            SourceCode = code;
            SourceTip = tip;
        }
    }
}
