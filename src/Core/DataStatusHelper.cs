namespace MelviRix.Data.Core
{
    /// <summary>
    /// Labels of data statuses
    /// </summary>
    public static class DataStatusHelper
    {
        /// <summary>
        /// Get the label written in place of a value that is not normal
        /// </summary>
        /// <param name="status">data status</param>
        /// <returns>label, empty for Normal</returns>
        public static string GetStatusLabel(DataStatus status)
        {
            switch (status)
            {
                case DataStatus.PlusOver:
                    return "+Over";
                case DataStatus.MinusOver:
                    return "-Over";
                case DataStatus.Burnout:
                    return "Burnout";
                default:
                    return "";
            }
        }
    }
}
