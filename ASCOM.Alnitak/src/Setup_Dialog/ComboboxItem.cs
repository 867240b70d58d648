using AlnitakLibrary.Management;

namespace ASCOM.Alnitak.Setup_Dialog
{
    /// <summary>One unit in the setup dialog's list: the name shown and the unit it stands for.</summary>
    public class ComboboxItem
    {
        public string Text { get; set; }

        public DeviceInfo Value { get; set; }

        public override string ToString() => Text;
    }
}
