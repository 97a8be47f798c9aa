namespace Dranefen.Global.UsageStatistics
{
    /// <summary>
    /// One named value recorded with a usage event, e.g. ("LaunchesCount", "12").
    /// </summary>
    public class UsageParameter
    {
        private readonly string name;
        private readonly string value;

        public UsageParameter(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public string Name
        {
            get { return this.name; }
        }

        public string Value
        {
            get { return this.value; }
        }
    }
}
