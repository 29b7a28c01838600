/*
 * Result types for image upload: UploadImageResult splits the outcome into saved MImage rows and
 * UploadWorkErrorItem entries, each holding a name, an error code and a message. Both lists start
 * empty, so a result with nothing in either is a valid outcome.
 */
using System.Collections.Generic;
using Editor.Domain.EditorDB;

namespace Editor.Domain.Common.Upload
{
    /// <summary>平台拒绝（或本地步骤失败）的一行，显示在 UploadWorkErrorWindow 中。</summary>
    public class UploadWorkErrorItem
    {
        /// <summary>该行是什么（图片文件、关键词等）。</summary>
        public string Name { get; set; }
        public long ErrorCode { get; set; }
        public string Message { get; set; }
    }

    /// <summary>图片上传的结果：已保存的和被拒绝的。</summary>
    public class UploadImageResult
    {
        public List<MImage> SuccessImages { get; set; } = new List<MImage>();
        public List<UploadWorkErrorItem> ErrorItems { get; set; } = new List<UploadWorkErrorItem>();
    }

    /// <summary>图片上传前检查的结果（ImageAdd.UploadCheck_Upload）。</summary>
    public class UploadCheckResult
    {
    }
}
