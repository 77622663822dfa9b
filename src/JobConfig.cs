public class JobConfig
{
    /// <summary>
    /// The job ids of the master data. OTHER belongs to no one job.
    /// </summary>
    public enum JOB
    {
        OTHER = 0,
        KNIGHT = 1,
        WIZARD = 2,
        PRIEST = 3,
    }
}
