/*
 * Bindable cell model whose SourceTip setter raises PropertyChanged on every assignment, even of
 * an equal value. Subclasses use the protected OnpropertyChanged for their own properties.
 */
using System.ComponentModel;

namespace Report.MainReport.CustomControls.CenterGrid.CellModel
{
    /// <summary>图像单元格（ErrorImageCell 的基类）。</summary>
    public class ImageCell : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private string _sourceTip;

        public string SourceTip
        {
            get { return _sourceTip; }
            set
            {
                _sourceTip = value;
                OnpropertyChanged("SourceTip");
            }
        }

        protected void OnpropertyChanged(string aName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(aName));
        }
    }
}
