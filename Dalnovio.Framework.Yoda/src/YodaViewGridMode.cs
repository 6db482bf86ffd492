namespace Dalnovio.Framework.Yoda {
    /// <summary>
    /// Modes 0 and 1 show the tree; mode 3 groups on result column index 8.
    /// </summary>
    public enum YodaViewGridMode : int {
        /// <summary>
        /// Tree visible, full expanded, no marked value for edition
        /// </summary>
        TreeHide=0,

        /// <summary>
        /// Tree visible, full expanded, marked value for edition
        /// </summary>
        TreeExpand=1,

        /// <summary>
        /// Normal grid view
        /// </summary>
        Grid=2,

        /// <summary>
        /// Grid view grouped by ResultColumn index of value 8
        /// </summary>
        SimpleGroup=3
    }
}
