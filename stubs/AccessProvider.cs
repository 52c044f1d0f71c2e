// Stand-in for the 1-Wire adapter library (see README.md): opens a simulated adapter whose bus
// holds the 1-Wire devices listed in the file named by the environment variable ONEWIRE_NETWORK.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DalSemi.OneWire.Adapter;

namespace DalSemi.OneWire
{
    public class AccessProvider
    {
        private static readonly string[] adapterNames = { "{DS9490}", "{DS9097U}", "{DS1410E}" };

        /// <summary>
        /// Opens the named adapter on portName. The network file holds one device per non-empty
        /// line, its 8-byte ROM in hex, family code first; without the variable the bus is empty.
        /// </summary>
        public static PortAdapter GetAdapter(string adapterName, string portName)
        {
            if (Array.IndexOf(adapterNames, adapterName) < 0)
                throw new Exception("Unknown adapter name: " + adapterName);
            if (string.IsNullOrEmpty(portName))
                throw new Exception("No port given for adapter " + adapterName);

            List<OneWireDevice> devices = new List<OneWireDevice>();
            string file = Environment.GetEnvironmentVariable("ONEWIRE_NETWORK");
            if (!string.IsNullOrEmpty(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 0)
                        continue;
                    if (parts.Length != 8)
                        throw new FormatException("Not an 8-byte ROM in " + file + ": " + line);
                    byte[] rom = new byte[8];
                    for (int i = 0; i < 8; i++)
                        rom[i] = byte.Parse(parts[i], NumberStyles.AllowHexSpecifier);
                    devices.Add(new OneWireDevice(rom));
                }
            }
            return new PortAdapter(adapterName, portName, devices);
        }
    }
}
