/// <summary>
/// Indexes of the special tasks (TaskControl.InitSpecialTask adds 200).
/// </summary>
public class TaskIndex
{
    public static class _SpecialIndex
    {
        public const int ChukIndex = 0;
    }
}
