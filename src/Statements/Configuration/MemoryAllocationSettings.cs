namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 93: the stored memory allocation payload (setting "memoryAllocation").
    /// </summary>
    class MemoryAllocationSettings : StoredSetting
    {
        public MemoryAllocationSettings()
            : base(93, "memoryAllocation", false)
        {
        }
    }
}
