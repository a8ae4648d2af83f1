namespace GALRAVIO.Models
{
    /// <summary>
    /// One choice of a register's drop-down: the text shown (MKey) and the register value it stands for (MValue).
    /// </summary>
    public class ComboBoxPairs
    {
        public string MKey { get; set; }
        public string MValue { get; set; }

        public ComboBoxPairs(string key, string value)
        {
            MKey = key;
            MValue = value;
        }
    }
}
