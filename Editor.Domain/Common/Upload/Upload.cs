using System.Collections.Generic;
using Editor.Domain.EditorDB;

namespace Editor.Domain.Common.Upload
{
    /// <summary>One row the platform refused (or a local step failed for), shown in UploadWorkErrorWindow.</summary>
    public class UploadWorkErrorItem
    {
        /// <summary>What the row is (image file, keyword, ...).</summary>
        public string Name { get; set; }
        public long ErrorCode { get; set; }
        public string Message { get; set; }
    }

    /// <summary>Result of uploading images: those stored and those refused.</summary>
    public class UploadImageResult
    {
        public List<MImage> SuccessImages { get; set; } = new List<MImage>();
        public List<UploadWorkErrorItem> ErrorItems { get; set; } = new List<UploadWorkErrorItem>();
    }

    /// <summary>Outcome of the checks before an image upload (ImageAdd.UploadCheck_Upload).</summary>
    public class UploadCheckResult
    {
        public string Message { get; set; }
    }
}
