namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 95, which stores its payload as the memory allocation. Acknowledgement only.
    /// </summary>
    class SaveMemoryAllocationSettings : StoredSetting
    {
        public SaveMemoryAllocationSettings()
            : base(95, "memoryAllocation", true)
        {
        }
    }
}
