namespace Utility.ImageHelper
{
    /// <summary>
    /// 缩略方式表示方式
    /// </summary>
    public enum ThumbnailMode
    {
        /// <summary>
        /// 高度和宽度
        /// </summary>
        HW,
        /// <summary>
        /// 宽度
        /// </summary>
        W,
        /// <summary>
        /// 高度
        /// </summary>
        H,
        /// <summary>
        /// 裁剪缩略
        /// </summary>
        Cut,
        /// <summary>
        /// 裁剪内部图片缩略
        /// </summary>
        DB
    }
}
