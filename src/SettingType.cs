namespace MOD_Telvevik
{
    /// <summary>
    /// Setting keys tested through ModStringTool.IsContainsValue. Sort and preview switch the list
    /// sorting and the preview hints.
    /// </summary>
    public enum SettingType
    {
        none,
        /// <summary>
        /// 排序
        /// </summary>
        sort,
        /// <summary>
        /// 特性
        /// </summary>
        preview,
        /// <summary>
        /// 记录上一次
        /// </summary>
        recordLast,
        /// <summary>
        /// 优化
        /// </summary>
        optimize,
        /// <summary>
        /// 真品魅力
        /// </summary>
        AuthenticCharm,
        /// <summary>
        /// 不提示
        /// </summary>
        noTips,
    }
}
