// Stand-in for the bootloader program that the firmware assistant runs as Resources/Colt.exe. It
// reads bootloader.properties in its working folder and the Intel HEX file named in its argument
// ("[path]"), checks every record, writes what it did to the file cout and any fault to the file
// cerr, and exits 0 or 1. It programs no device.
using System;
using System.IO;
using System.Linq;

static class Colt
{
    static int Main(string[] args)
    {
        try
        {
            var properties = File.ReadAllLines("bootloader.properties")
                .Where(line => !line.StartsWith("#") && line.Contains("="))
                .Select(line => line.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);
            string hexFile = string.Join(" ", args).Trim('[', ']');
            int bytes = 0, number = 0;
            bool ended = false;
            foreach (string record in File.ReadAllLines(hexFile).Where(line => line.Length > 0))
            {
                number++;
                if (record[0] != ':' || record.Length < 11 || record.Length % 2 == 0)
                    throw new FormatException("Record " + number + " is not an Intel HEX record.");
                byte[] data = Enumerable.Range(0, record.Length / 2)
                    .Select(i => Convert.ToByte(record.Substring(1 + 2 * i, 2), 16)).ToArray();
                if (data[0] != data.Length - 5)
                    throw new FormatException("Record " + number + " has the wrong length.");
                if (data.Sum(b => b) % 256 != 0)
                    throw new FormatException("Record " + number + " has the wrong checksum.");
                if (data[3] == 0)
                    bytes += data[0];
                ended = data[3] == 1;
            }
            if (!ended)
                throw new FormatException("The hex file has no end-of-file record.");
            File.WriteAllText("cout", "Programmed " + bytes + " bytes of " + properties["programName"] + " through "
                + properties["portName"] + " at " + properties["baudRate"] + " baud." + Environment.NewLine);
            return 0;
        }
        catch (Exception ex)
        {
            File.WriteAllText("cerr", ex.Message + Environment.NewLine);
            return 1;
        }
    }
}
