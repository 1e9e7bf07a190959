namespace EduUtils.Events
{
    public enum MouseEventType
    {
        CLICK,
        ENTER,
        /// <summary>
        /// Click has the same value as CLICK, so the two compare equal.
        /// </summary>
        Click = CLICK
    }
}
