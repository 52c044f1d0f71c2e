// Stand-in for a 1-Wire device on the simulated bus of the adapter library's stand-in (see
// README.md): it answers resets and the ROM commands; it has no memory functions.
namespace DalSemi.OneWire.Adapter
{
    internal class OneWireDevice
    {
        private enum State { Silent, Command, ReadRom, MatchRom, SearchRom, Selected }

        private readonly byte[] rom;
        private State state = State.Silent;
        private int count;       // bits of the command byte or of the ROM handled so far
        private int command;
        private int searchStep;  // Search ROM per ROM bit: 0 sends it, 1 its complement, 2 reads the direction
        private bool odMatch;    // the Match ROM under way came from 69h
        private bool resume;     // last device addressed by 33h, 55h, 69h or F0h
        private bool overdrive;

        public OneWireDevice(byte[] rom)
        {
            this.rom = rom;
        }

        private bool RomBit
        {
            get { return ((rom[count >> 3] >> (count & 7)) & 1) == 1; }
        }

        /// <summary>
        /// A reset at standard speed returns the device to standard speed; one at overdrive
        /// reaches only a device in overdrive. Returns whether the device answered.
        /// </summary>
        public bool Reset(bool overdriveSpeed)
        {
            if (!overdriveSpeed)
                overdrive = false;
            else if (!overdrive)
                return false;
            state = State.Command;
            count = 0;
            command = 0;
            return true;
        }

        public void Break()
        {
            overdrive = false;
            state = State.Silent;
        }

        public bool TakesPart(bool overdriveSpeed)
        {
            return state != State.Silent && overdrive == overdriveSpeed;
        }

        /// <summary>
        /// The level the device leaves on the bus in this slot; false pulls it low.
        /// </summary>
        public bool Drive()
        {
            if (state == State.ReadRom)
                return RomBit;
            if (state == State.SearchRom && searchStep < 2)
                return RomBit ^ (searchStep == 1);
            return true;
        }

        /// <summary>
        /// Takes in the level the bus had at the end of the slot.
        /// </summary>
        public void Sample(bool level)
        {
            switch (state)
            {
                case State.Command:
                    if (level)
                        command |= 1 << count;
                    if (++count == 8)
                        Execute();
                    break;
                case State.ReadRom:
                    Advance();
                    break;
                case State.MatchRom:
                    if (level == RomBit)
                        Advance();
                    else
                    {
                        state = State.Silent;
                        if (odMatch)
                            overdrive = false;
                    }
                    break;
                case State.SearchRom:
                    if (searchStep < 2)
                        searchStep++;
                    else if (level != RomBit)
                        state = State.Silent;
                    else
                    {
                        searchStep = 0;
                        Advance();
                    }
                    break;
            }
        }

        private void Advance()
        {
            if (++count == 64)
            {
                state = State.Selected;
                resume = true;
            }
        }

        private void Execute()
        {
            bool resumed = resume && command == 0xA5;
            resume = resumed;
            count = 0;
            searchStep = 0;
            odMatch = command == 0x69;
            switch (command)
            {
                case 0x33: state = State.ReadRom; break;
                case 0x55: state = State.MatchRom; break;
                case 0x69: state = State.MatchRom; overdrive = true; break;
                case 0xF0: state = State.SearchRom; break;
                case 0xCC: state = State.Selected; break;
                case 0x3C: state = State.Selected; overdrive = true; break;
                case 0xA5: state = resumed ? State.Selected : State.Silent; break;
                default: state = State.Silent; break;
            }
        }
    }
}
