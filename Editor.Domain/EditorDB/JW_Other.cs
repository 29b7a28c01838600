using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>Row of table JW_Account: the account's own data.</summary>
    public class JW_Account
    {
        public const string TableName = "JW_Account";

        public long ID { get; set; }
        public string Name { get; set; }
        /// <summary>Company name.</summary>
        public string ComName { get; set; }
        public double Balance { get; set; }
        public double Budget { get; set; }
        /// <summary>JSON list of excluded IPs.</summary>
        public string ExcludeIps { get; set; }
    }

    public class MAccount : JW_Account
    {
    }

    /// <summary>Row of table JW_Tabs: a keyword tab (label) of the account.</summary>
    public class JW_Tabs
    {
        public const string TableName = "JW_Tabs";

        public long UUID { get; set; }
        public string Name { get; set; }
    }

    public class MTabs : JW_Tabs
    {
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Row of table JW_Image: an image of the account's image library.</summary>
    public class JW_Image
    {
        public const string TableName = "JW_Image";

        /// <summary>Platform image id.</summary>
        public long ID { get; set; }
        public long UUID { get; set; }
        /// <summary>0 PC image, 1 mobile image.</summary>
        public int Type { get; set; }
        /// <summary>Local file path (new image) or local copy.</summary>
        public string URL { get; set; }
        /// <summary>Address on the platform after upload.</summary>
        public string OnlineURL { get; set; }
        /// <summary>Tags, comma separated.</summary>
        public string TagWord { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public DateTime AddTime { get; set; }
    }

    /// <summary>An image as the import and library windows show it.</summary>
    public class MImage : JW_Image
    {
        public BitmapImage VImage { get; set; }
        /// <summary>The image breaks a rule (size, tags); shown in red.</summary>
        public bool VIsError { get; set; }
        /// <summary>Tags as shown for editing (one per line).</summary>
        public string VTagWords { get; set; }

        /// <summary>Loads VImage from URL (or OnlineURL); a file that cannot be read marks VIsError.</summary>
        public void SetView()
        {
            try
            {
                string path = !string.IsNullOrEmpty(URL) ? URL : OnlineURL;
                if (string.IsNullOrEmpty(path)) return;
                var bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
                bmp.EndInit();
                VImage = bmp;
            }
            catch (Exception)
            {
                VIsError = true;
            }
        }
    }
}
