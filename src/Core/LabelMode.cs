namespace MelviRix.Data.Core
{
    /// <summary>
    /// How a tag's title is made
    /// </summary>
    public enum LabelMode
    {
        /// <summary>
        /// Index (or channel number) and tag number, as "0:TI-101"
        /// </summary>
        TagAndIndex
    }
}
