/*
 * Wraps a received frame head. The struct is unmarshalled from a pointer, an object or a byte
 * array, and its type, length and sequence number are exposed as ints.
 */
using System;

using System.Runtime.InteropServices;

namespace RPT
{
    class Frame
    {
        public int Type { get; set; }
        public int FrameLength { get; set; }
        public int FrameNo { get; set; }

        private void SetFrameAttr(Object x)
        {
            Type = System.Convert.ToInt32(((GokeFrmStruct)x).Type);
            FrameLength = (int)((GokeFrmStruct)x).FrameLength;
            FrameNo = (int)((GokeFrmStruct)x).FrameNo;
        }

        public Frame(IntPtr structPtr)
        {
            int size = Marshal.SizeOf(typeof(GokeFrmStruct));
            byte[] bytes = new byte[size];
            Marshal.Copy(structPtr, bytes, 0, size);
            Object o = CommoAPI.BytesToStruct(bytes, typeof(GokeFrmStruct));
            SetFrameAttr(o);
        }
        public Frame(Object x)
        {
            SetFrameAttr(x);
        }
        /// <summary>
        /// b must hold at least the struct's marshalled size, and only those leading bytes are
        /// read. A shorter array makes BytesToStruct return null, and SetFrameAttr then throws.
        /// </summary>
        public Frame(Byte[] b)
        {
            Object o = CommoAPI.BytesToStruct(b, typeof(GokeFrmStruct));
            SetFrameAttr(o);
        }
    }
}
