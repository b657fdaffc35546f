/*
 * Exercises the Message base class in a loopback. Test code builds frames with the base packing
 * and encoding helpers or its TX_ methods, moves the output bytes into the input with CopyOutToIn,
 * and reads them back with RX_ExtractMsg and the RX_Generic_ parsers. RunTests runs the constant,
 * parse, encode and decode checks in that order and stops at the first thrown exception. The
 * SendBad methods return encoded byte arrays to their caller. All checks share this instance's
 * buffers, so bytes left over from one step are still there for the next.
 */
namespace BeldaZa.Testing
{
    using System;
    using BeldaZa.Support;
    using System.Windows.Forms;
    using System.Text;
    
    public class TestMsg : Support.Message
    {
        /// <summary>
        /// Source of the random bytes in SendBadRawRandomData; created without a seed argument.
        /// </summary>
        private Random badvalues = new Random();

        public TestMsg(Main caller)
            : base(caller)
        {
            badvalues.Next();
        }

        /// <summary>
        /// Returns an encoded frame with header HEADER_D and the ASCII payload "99", built by the
        /// same PackDataStart and EncodeData steps as the valid frames. The array is passed by ref,
        /// so the helpers can replace the starting two-byte array.
        /// </summary>
        public byte[] SendBadRange()
        {
            byte[] data = new byte[2];
            byte[] num = Encoding.ASCII.GetBytes("99");
            PackDataStart(ref data, HEADER_D, num);
            EncodeData(ref data);
            return data;
        }

        /// <summary>
        /// Same construction as SendBadRange, with header HEADER_R and the ASCII payload "32010".
        /// </summary>
        public byte[] SendBadRange2()
        {
            byte[] data = new byte[2];
            byte[] num = Encoding.ASCII.GetBytes("32010");
            PackDataStart(ref data, HEADER_R, num);
            EncodeData(ref data);
            return data;
        }

        /// <summary>
        /// Encodes the single byte 'a' without calling PackDataStart, so the encoded frame's first
        /// content byte is that character with no payload.
        /// </summary>
        public byte[] SendBadCommand()
        {
            byte[] data = new byte[1];
            data[0] = Convert.ToByte('a');
            EncodeData(ref data);
            return data;
        }

        /// <summary>
        /// Same shape as SendBadCommand, with the byte '&amp;' in place of 'a'.
        /// </summary>
        public byte[] SendBadCommand2()
        {
            byte[] data = new byte[1];
            data[0] = Convert.ToByte('&');
            EncodeData(ref data);
            return data;
        }

        /// <summary>
        /// Encodes a bare HEADER_p frame, then XORs the byte at index 3 of the encoded result with
        /// 90, changing it after encoding. The encoded array must be at least four bytes long, or
        /// the XOR throws IndexOutOfRangeException.
        /// </summary>
        public byte[] SendBadChecksum()
        {
            byte[] data = new byte[1];
            data[0] = HEADER_p;
            EncodeData(ref data);
            data[3] ^= 90;
            return data;
        }

        /// <summary>
        /// Builds 45 bytes in which indexes 0-19 and 25-44 hold the same 20 random bytes and
        /// indexes 20-24 hold the first five bytes of an encoded HEADER_v frame. The frame bytes
        /// therefore sit between two identical runs of random data, and the array as a whole is
        /// never encoded.
        /// </summary>
        public byte[] SendBadRawRandomData()
        {
            byte[] data = new byte[45];
            byte[] randomBytes = new byte[20];
            badvalues.NextBytes(randomBytes);
            byte[] versionMsg = new byte[1];
            versionMsg[0] = HEADER_v;
            EncodeData(ref versionMsg);
            for (int i = 0; i < 20; i++)
            {
                data[i] = randomBytes[i];
                data[i + 25] = randomBytes[i];
                if (i < 5)
                {
                    data[20 + i] = versionMsg[i];
                }
            }
            return data;
        }

        /// <summary>
        /// Runs the check groups on this instance in fixed order. The first failed check throws,
        /// its message is shown in a dialog and false is returned, so later groups do not run.
        /// </summary>
        public bool RunTests()
        {
            try
            {
                this.Consts();
                this.GenericDecodeMsgs();
                this.EncodingMessages();
                this.DecodingMsg();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ERROR");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks that each header constant equals its ASCII letter, throwing on the first
        /// mismatch.
        /// </summary>
        private void Consts()
        {
            if (HEADER_v != Convert.ToByte('v'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_W != Convert.ToByte('W'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_D != Convert.ToByte('D'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_d != Convert.ToByte('d'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_R != Convert.ToByte('R'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_P != Convert.ToByte('P'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_p != Convert.ToByte('p'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_C != Convert.ToByte('C'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_c != Convert.ToByte('c'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_S != Convert.ToByte('S'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_s != Convert.ToByte('s'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_Z != Convert.ToByte('Z'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_z != Convert.ToByte('z'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_U != Convert.ToByte('U'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_T != Convert.ToByte('T'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_E != Convert.ToByte('E'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_e != Convert.ToByte('e'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_N != Convert.ToByte('N'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_X != Convert.ToByte('X'))
            {
                throw new Exception("Failed const test");
            }
            if (HEADER_c != Convert.ToByte('c'))
            {
                throw new Exception("Failed const test");
            }
            // The frame delimiters are checked as well: STARTCHAR must be '<' and FINISHCHAR '>'.
            if (STARTCHAR != Convert.ToByte('<'))
            {
                throw new Exception("Failed const test");
            }
            if (FINISHCHAR != Convert.ToByte('>'))
            {
                throw new Exception("Failed const test");
            }
        }

        /// <summary>
        /// Feeds hand-built, unencoded byte arrays straight to the RX_Generic_ parsers. Each array
        /// starts with one letter before its payload, and the tests expect the parsers to read the
        /// payload from index 1.
        /// </summary>
        private void GenericDecodeMsgs()
        {
            string text = "This is the string to be converted";
            byte[] msg = Encoding.ASCII.GetBytes("X" + text);
            if (RX_Generic_Str(msg) != text)
            {
                throw new Exception("Failed generic decode test");
            }

            // The boolean parser must return true for OK_STR after a letter, and false for both
            // "OK" and "_O" after a letter.
            msg = Encoding.ASCII.GetBytes("V" + OK_STR);
            if (!RX_Generic_Bool(msg))
            {
                throw new Exception("Failed generic decode test");
            }
            msg = Encoding.ASCII.GetBytes("Z" + "OK");
            if (RX_Generic_Bool(msg))
            {
                throw new Exception("Failed generic decode test");
            }
            msg = Encoding.ASCII.GetBytes("Z" + "_O");
            if (RX_Generic_Bool(msg))
            {
                throw new Exception("Failed generic decode test");
            }

            msg = Encoding.ASCII.GetBytes("V" + "1");
            if (RX_Generic_Int(msg) != 1)
            {
                throw new Exception("Failed generic decode test");
            }
            msg = Encoding.ASCII.GetBytes("B" + "12345");
            if (RX_Generic_Int(msg) != 12345)
            {
                throw new Exception("Failed generic decode test");
            }

            // pos starts at 1, past the leading letter. Each call returns one value and moves pos
            // past it and its comma, so five calls yield 1 to 5.
            msg = Encoding.ASCII.GetBytes("V" + "1,2,3,4,5");
            int pos = 1;
            for (int expected = 1; expected <= 5; expected++)
            {
                if (RX_Generic_IntCommas(msg, ref pos) != expected)
                {
                    throw new Exception("Failed generic decode test");
                }
            }

            // Two values of different widths must both parse, showing that pos lands on the start
            // of 7890 after 45 is read.
            msg = Encoding.ASCII.GetBytes("B" + "45,7890");
            pos = 1;
            if (RX_Generic_IntCommas(msg, ref pos) != 45)
            {
                throw new Exception("Failed generic decode test");
            }
            if (RX_Generic_IntCommas(msg, ref pos) != 7890)
            {
                throw new Exception("Failed generic decode test");
            }

            // Doubles are compared with exact equality, so the parser must produce the same double
            // as the literal 12.3456.
            msg = Encoding.ASCII.GetBytes("A" + "12.3456");
            if (RX_Generic_Double(msg) != 12.3456)
            {
                throw new Exception("Failed generic decode test");
            }

            // Mixes the two comma parsers on one buffer: after the int reader takes 123, pos sits
            // at "78.90", which the double reader must return as 78.9.
            msg = Encoding.ASCII.GetBytes("Z" + "123,78.90");
            pos = 1;
            if (RX_Generic_IntCommas(msg, ref pos) != 123)
            {
                throw new Exception("Failed generic decode test");
            }
            if (RX_Generic_DoubleCommas(msg, ref pos) != 78.9)
            {
                throw new Exception("Failed generic decode test");
            }
        }

        /// <summary>
        /// Each block calls a TX_ method and moves the output into the input with CopyOutToIn. It
        /// then expects RX_ExtractMsg to return one message whose first byte is the matching header
        /// and whose fields read back as sent. msg is passed by ref and reused, so each block reads
        /// whatever array the latest extraction produced.
        /// </summary>
        public void EncodingMessages()
        {
            bool state = true;
            byte[] junk = new byte[] { 1, 2, 3, 4, 5 };
            byte[] msg = new byte[1];
            int pos;
            int value;

            // The version request takes no arguments, so only its header is checked after the
            // round trip.
            TX_VersionGet();
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed version encode test");
            }
            if (msg[0] != HEADER_v)
            {
                throw new Exception("Failed version encode test");
            }

            // Raw, unencoded bytes go into the outgoing buffer without being copied to the input,
            // so all three extraction attempts below must fail.
            byte[] update = new byte[2];
            update[0] = HEADER_U;
            update[1] = Convert.ToByte(state ? '1' : '0');
            InsertIntoOutBuffer(update);
            for (int attempt = 0; attempt < 3; attempt++)
            {
                if (RX_ExtractMsg(ref msg))
                {
                    throw new Exception("Failed generic encode test");
                }
            }

            // The update bytes are still in the outgoing buffer, so this copy moves them in along
            // with three junk arrays; no message may be extracted from this unframed data.
            InsertIntoOutBuffer(junk);
            InsertIntoOutBuffer(junk);
            InsertIntoOutBuffer(junk);
            CopyOutToIn();
            for (int attempt = 0; attempt < 2; attempt++)
            {
                if (RX_ExtractMsg(ref msg))
                {
                    throw new Exception("Failed generic encode test");
                }
            }

            // A valid delay frame placed between two junk arrays must still be found and
            // extracted.
            InsertIntoOutBuffer(junk);
            TX_DelaySet(123, '+');
            InsertIntoOutBuffer(junk);
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed delay encode test");
            }
            if (msg[0] != HEADER_D)
            {
                throw new Exception("Failed delay encode test");
            }
            // Reading 123 must leave pos on the '+' sign passed to TX_DelaySet, and index 1 must
            // hold the value's leading digit '1'.
            pos = 1;
            value = RX_Generic_IntCommas(msg, ref pos);
            if (value != 123)
            {
                throw new Exception("Failed delay encode test");
            }
            if (Convert.ToChar(msg[pos]) != '+')
            {
                throw new Exception("Failed delay encode test");
            }
            if (msg[1] != Convert.ToByte('1'))
            {
                throw new Exception("Failed delay encode test");
            }

            // 31456 must come back as a single comma field read from index 1.
            TX_DelayGet(31456);
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed delay encode test");
            }
            if (msg[0] != HEADER_d)
            {
                throw new Exception("Failed delay encode test");
            }
            pos = 1;
            value = RX_Generic_IntCommas(msg, ref pos);
            if (value != 31456)
            {
                throw new Exception("Failed delay encode test");
            }

            TX_Run(32000);
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed run encode test");
            }
            if (msg[0] != HEADER_R)
            {
                throw new Exception("Failed run encode test");
            }
            // RX_Generic_Int reads the value after the header without a position argument, unlike
            // the comma reader.
            value = RX_Generic_Int(msg);
            if (value != 32000)
            {
                throw new Exception("Failed run encode test");
            }

            TX_Stop();
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed Stop encode test");
            }
            if (msg[0] != HEADER_X)
            {
                throw new Exception("Failed Stop encode test");
            }

            TX_SerialNumber(1234);
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed serial number encode test");
            }
            if (msg[0] != HEADER_N)
            {
                throw new Exception("Failed serial number encode test");
            }
            value = RX_Generic_Int(msg);
            if (value != 1234)
            {
                throw new Exception("Failed serial number encode test");
            }

            TX_PressureSet(9090);
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed PRESSURE encode test");
            }
            if (msg[0] != HEADER_P)
            {
                throw new Exception("Failed PRESSURE encode test");
            }
            pos = 1;
            value = RX_Generic_IntCommas(msg, ref pos);
            if (value != 9090)
            {
                throw new Exception("Failed PRESSURE encode test");
            }

            TX_PressureGet();
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed PRESSURE encode test");
            }
            if (msg[0] != HEADER_p)
            {
                throw new Exception("Failed PRESSURE encode test");
            }

            // 120.34 must come back exactly equal as a double after encoding, extraction and
            // RX_Generic_Double.
            TX_CalibrationSet(120.34);
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed CALIBRATION encode test");
            }
            if (msg[0] != HEADER_C)
            {
                throw new Exception("Failed CALIBRATION encode test");
            }
            if (RX_Generic_Double(msg) != 120.34)
            {
                throw new Exception("Failed generic encode test");
            }

            TX_CalibrationGet();
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed CALIBRATION encode test");
            }
            if (msg[0] != HEADER_c)
            {
                throw new Exception("Failed CALIBRATION encode test");
            }

            // Channel values cover negatives: n=0 gives 6 and -6, n=1 gives 9 and -4.
            int[] firstValues = new int[SEQ_CH_CNT];
            int[] secondValues = new int[SEQ_CH_CNT];
            for (int n = 0; n < SEQ_CH_CNT; n++)
            {
                firstValues[n] = n * 3 + 6;
                secondValues[n] = n * 2 - 6;
            }
            TX_SequenceSet(1, 2, 3, firstValues, secondValues);
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed generic encode test");
            }
            if (msg[0] != HEADER_S)
            {
                throw new Exception("Failed version encode test");
            }
            // Fields read back in order: the three leading arguments 1, 2 and 3, then each
            // channel's first and second values interleaved.
            pos = 1;
            for (int expected = 1; expected <= 3; expected++)
            {
                if (RX_Generic_IntCommas(msg, ref pos) != expected)
                {
                    throw new Exception("Failed generic encode test");
                }
            }
            for (int n = 0; n < SEQ_CH_CNT; n++)
            {
                if (RX_Generic_IntCommas(msg, ref pos) != firstValues[n])
                {
                    throw new Exception("Failed generic encode test");
                }
                if (RX_Generic_IntCommas(msg, ref pos) != secondValues[n])
                {
                    throw new Exception("Failed generic encode test");
                }
            }

            TX_SequenceGet(4321);
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed generic encode test");
            }
            if (msg[0] != HEADER_s)
            {
                throw new Exception("Failed version encode test");
            }
            pos = 1;
            if (RX_Generic_IntCommas(msg, ref pos) != 4321)
            {
                throw new Exception("Failed generic encode test");
            }

            // Odd-indexed sequences are on and even ones off; a read-back value of 1 counts as on
            // and any other value as off.
            bool[] onOff = new bool[SEQ_MAX_CNT];
            for (int n = 0; n < SEQ_MAX_CNT; n++)
            {
                onOff[n] = (n % 2 == 1);
            }
            TX_SeriesSet(onOff);
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed generic encode test");
            }
            if (msg[0] != HEADER_Z)
            {
                throw new Exception("Failed version encode test");
            }
            pos = 1;
            for (int n = 0; n < SEQ_MAX_CNT; n++)
            {
                state = (RX_Generic_IntCommas(msg, ref pos) == 1);
                if (state != onOff[n])
                {
                    throw new Exception("Failed generic encode test");
                }
            }

            TX_SeriesGet();
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed generic encode test");
            }
            if (msg[0] != HEADER_z)
            {
                throw new Exception("Failed version encode test");
            }

            // true must arrive as the character '1' directly after the U header.
            TX_SequenceUpdatesGet(true);
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed generic encode test");
            }
            if (msg[0] != HEADER_U)
            {
                throw new Exception("Failed version encode test");
            }
            if (msg[1] != Convert.ToByte('1'))
            {
                throw new Exception("Failed version encode test");
            }

            TX_Tune(true, 75);
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed generic encode test");
            }
            if (msg[0] != HEADER_T)
            {
                throw new Exception("Failed version encode test");
            }
            if (msg[1] != Convert.ToByte('1'))
            {
                throw new Exception("Failed version encode test");
            }
            // Index 3 skips the header, the state digit checked at index 1 and one byte after it,
            // so parsing starts at the 75.
            pos = 3;
            if (RX_Generic_IntCommas(msg, ref pos) != 75)
            {
                throw new Exception("Failed generic encode test");
            }

            msg = new byte[1];
            TX_ErrorGet();
            CopyOutToIn();
            if (!RX_ExtractMsg(ref msg))
            {
                throw new Exception("Failed generic encode test");
            }
            if (msg[0] != HEADER_e)
            {
                throw new Exception("Failed version encode test");
            }
        }

        /// <summary>
        /// Pushes encoded frames into the input with InBuffer and runs RX_Process on them. Nothing
        /// here compares results, so a failure shows only as an exception, which RunTests reports.
        /// </summary>
        public void DecodingMsg()
        {
            // _parsed is emptied before any frame below is processed.
            _parsed.Clear();

            // A version reply frame: header HEADER_v followed by the ASCII bytes A, 1, 2 and 3,
            // encoded in place.
            byte[] data = new byte[5];
            data[0] = HEADER_v;
            data[1] = Convert.ToByte('A');
            data[2] = Convert.ToByte('1');
            data[3] = Convert.ToByte('2');
            data[4] = Convert.ToByte('3');
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();

            data = new byte[1];
            // ok and bad are reused as payloads for several frame types below.
            byte[] ok = Encoding.ASCII.GetBytes(OK_STR);
            byte[] bad = Encoding.ASCII.GetBytes("9XO");

            PackDataStart(ref data, HEADER_R, ok);
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();
            PackDataStart(ref data, HEADER_D, ok);
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();
            PackDataStart(ref data, HEADER_C, ok);
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();

            DecodeThisOk(HEADER_P);
            DecodeThisOk(HEADER_G);
            DecodeThisOk(HEADER_F);
            DecodeThisOk(HEADER_B);
            DecodeThisOk(HEADER_S);
            DecodeThisOk(HEADER_T);
            DecodeThisOk(HEADER_Z);
            DecodeThisOk(HEADER_W);
            DecodeThisOk(HEADER_N);

            PackDataStart(ref data, HEADER_Z, bad);
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();
            // Uses the digit '1' as the header byte, which is not among the header constants
            // checked in Consts.
            PackDataStart(ref data, Convert.ToByte('1'), bad);
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();

            // Two frames are queued before RX_Process runs, so the input holds both at once; four
            // processing calls follow.
            byte[] num = Encoding.ASCII.GetBytes("123");
            PackDataStart(ref data, HEADER_d, num);
            EncodeData(ref data);
            InBuffer(data);
            num = Encoding.ASCII.GetBytes("12.34");
            PackDataStart(ref data, HEADER_p, num);
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();
            RX_Process();
            RX_Process();
            RX_Process();

            // PackDataAddNextNum appends a second number field after the first, giving a U frame
            // that carries 123 and 456.
            num = Encoding.ASCII.GetBytes("123");
            byte[] nextNum = Encoding.ASCII.GetBytes("456");
            PackDataStart(ref data, HEADER_U, num);
            PackDataAddNextNum(ref data, nextNum);
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();
            RX_Process();
            RX_Process();
            RX_Process();

            // Binary payload of WAVE_POINTS two-byte slots. The even byte holds the point index
            // cut to its low 8 bits, so index 256 would store 0, and the odd byte stays 0.
            num = new byte[WAVE_POINTS * 2];
            for (int i = 0; i < WAVE_POINTS; i++)
            {
                num[i * 2] = (byte)i;
            }
            PackDataStart(ref data, HEADER_W, num);
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();
            RX_Process();
            RX_Process();
            RX_Process();

            // Sequence reply with fields 3 and 1010, then i*10 and i*10+123 for each channel; for
            // example i=2 adds 20 and 143.
            num = Encoding.ASCII.GetBytes("3");
            nextNum = Encoding.ASCII.GetBytes("1010");
            PackDataStart(ref data, HEADER_s, num);
            PackDataAddNextNum(ref data, nextNum);
            int[] firstValues = new int[SEQ_CH_CNT];
            int[] secondValues = new int[SEQ_CH_CNT];
            for (int i = 0; i < SEQ_CH_CNT; i++)
            {
                firstValues[i] = i * 10;
                secondValues[i] = firstValues[i] + 123;
                nextNum = Encoding.ASCII.GetBytes(firstValues[i].ToString());
                PackDataAddNextNum(ref data, nextNum);
                nextNum = Encoding.ASCII.GetBytes(secondValues[i].ToString());
                PackDataAddNextNum(ref data, nextNum);
            }
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();
            RX_Process();
            RX_Process();
            RX_Process();

            // Series reply with SEQ_MAX_CNT flags: the first field is 0 and the loop adds the rest
            // from index 1, with '1' at odd indexes and '0' at even ones, matching the encode
            // test's pattern.
            num = Encoding.ASCII.GetBytes("0");
            PackDataStart(ref data, HEADER_z, num);
            for (int i = 1; i < SEQ_MAX_CNT; i++)
            {
                char onOff = (i % 2 == 1) ? '1' : '0';
                nextNum = Encoding.ASCII.GetBytes(onOff.ToString());
                PackDataAddNextNum(ref data, nextNum);
            }
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();
            RX_Process();
            RX_Process();
            RX_Process();

            num = Encoding.ASCII.GetBytes("175");
            nextNum = Encoding.ASCII.GetBytes("1.55");
            PackDataStart(ref data, HEADER_c, num);
            PackDataAddNextNum(ref data, nextNum);
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();

            num = Encoding.ASCII.GetBytes("2");
            PackDataStart(ref data, HEADER_E, num);
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();

            num = Encoding.ASCII.GetBytes("1");
            PackDataStart(ref data, HEADER_e, num);
            EncodeData(ref data);
            InBuffer(data);
            RX_Process();
        }

        /// <summary>
        /// Builds, encodes, queues and processes one frame of the given header type carrying OK_STR
        /// as its payload.
        /// </summary>
        private void DecodeThisOk(byte type)
        {
            byte[] buffer = new byte[5];
            byte[] ok = Encoding.ASCII.GetBytes(OK_STR);
            PackDataStart(ref buffer, type, ok);
            EncodeData(ref buffer);
            InBuffer(buffer);
            RX_Process();
        }

        /// <summary>
        /// Wraps RX_ExtractMsg so code outside the class can pull one message from the input.
        /// </summary>
        public bool ExtractMsg(ref byte[] data)
        {
            return RX_ExtractMsg(ref data);
        }

        /// <summary>
        /// Drains the outgoing buffer into the incoming one. Each OutBuffer call fills data by ref
        /// and returns a count; each nonzero chunk goes to InBuffer, and the first zero return ends
        /// the loop.
        /// </summary>
        public void CopyOutToIn()
        {
            bool bMoreData = true;
            byte[] data = new byte[1];
            while (bMoreData)
            {
                if (OutBuffer(ref data) == 0)
                {
                    bMoreData = false;
                }
                else
                {
                    InBuffer(data);
                }
            }
        }
    }
}
