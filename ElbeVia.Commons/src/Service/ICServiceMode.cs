namespace ElbeVia.Commons.Service
{
    /// <summary>
    /// Which end of a pipe an ICPipeConfiguration stands for.
    /// </summary>
    public enum ICServiceMode
    {
        Server,
        Client
    }
}
