/*
 * A plain holder for a display mode, defaulting to 0, and a Guid string.
 */
namespace RalreVel.AI.Linkup
{
    public class AiBookOperationLinkup
    {
        /// <summary>
        /// 显示方式，0：默认列表显示
        /// </summary>
        public int DisplayMode = 0;
        public string Guid;
    }
}
