// Stand-in for the 1-Wire adapter library and the adapter hardware (see README.md): a simulated
// wired-AND bus that works in bit time slots, least significant bit first, and computes every
// answer from the 1-Wire devices on it.
using System;
using System.Collections.Generic;

namespace DalSemi.OneWire.Adapter
{
    public enum OWSpeed { SPEED_REGULAR, SPEED_OVERDRIVE }

    public enum OWResetResult { OW_RESET_NOPRESENCE, OW_RESET_PRESENCE, OW_RESET_ALARM }

    public enum OWPowerStart { POWER_IMMEDIATE, POWER_AFTER_BIT, POWER_AFTER_BYTE }

    public class PortAdapter : IDisposable
    {
        private readonly string adapterName;
        private readonly string portName;
        private readonly List<OneWireDevice> devices;

        internal PortAdapter(string adapterName, string portName, List<OneWireDevice> devices)
        {
            this.adapterName = adapterName;
            this.portName = portName;
            this.devices = devices;
        }

        public OWSpeed Speed { get; set; }

        // One program owns the simulated port, so there is nothing to lock or release.
        public void BeginExclusive(bool blocking) { }

        public void EndExclusive() { }

        public void Dispose() { }

        public OWResetResult Reset()
        {
            bool overdrive = Speed == OWSpeed.SPEED_OVERDRIVE;
            bool presence = false;
            foreach (OneWireDevice device in devices)
                presence |= device.Reset(overdrive);
            return presence ? OWResetResult.OW_RESET_PRESENCE : OWResetResult.OW_RESET_NOPRESENCE;
        }

        /// <summary>
        /// One time slot: the master writes bit (a read writes 1) and any device taking part at
        /// this speed may pull the bus low. Returns the level read back.
        /// </summary>
        private bool Slot(bool bit)
        {
            bool overdrive = Speed == OWSpeed.SPEED_OVERDRIVE;
            List<OneWireDevice> taking = devices.FindAll(d => d.TakesPart(overdrive));
            bool level = bit;
            foreach (OneWireDevice device in taking)
                level &= device.Drive();
            foreach (OneWireDevice device in taking)
                device.Sample(level);
            return level;
        }

        public void PutBit(bool bit)
        {
            Slot(bit);
        }

        public bool GetBit()
        {
            return Slot(true);
        }

        private int TouchByte(int data)
        {
            int result = 0;
            for (int i = 0; i < 8; i++)
                if (Slot(((data >> i) & 1) == 1))
                    result |= 1 << i;
            return result;
        }

        public void PutByte(int data)
        {
            TouchByte(data);
        }

        public int GetByte()
        {
            return TouchByte(0xFF);
        }

        public void DataBlock(byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
                buffer[i] = (byte)TouchByte(buffer[i]);
        }

        // The bus's power level changes no answer of the devices, so it is not kept.
        public void StartPowerDelivery(OWPowerStart start) { }

        public void SetPowerNormal() { }

        public void Start7VPulse(OWPowerStart start) { }

        public bool StartProgramPulse(OWPowerStart start)
        {
            return true;
        }

        public void StartBreak()
        {
            foreach (OneWireDevice device in devices)
                device.Break();
        }

        public override string ToString()
        {
            return adapterName + " " + portName;
        }
    }
}
