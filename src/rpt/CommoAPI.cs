/*
 * Utility routines for the device code: a per-pixel conversion of a planar YUV 4:2:0 frame into a
 * Bitmap, a receive loop that reads an exact byte count from a socket with retries, a raw HTTP GET
 * sender that returns the open socket, and a pair of helpers that marshal a struct to and from a
 * byte array through unmanaged memory. In DeviceSearch, the socket from GetURLResponse is read in
 * fixed-size pieces with repeated GetSocket calls, and BytesToStruct turns each piece into a
 * struct.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Threading;

using System.IO;

namespace RPT
{
    class CommoAPI
    {
        /// <summary>
        /// Expects yuvFrame to hold a full Y plane, then a quarter-size U plane, then a
        /// quarter-size V plane. rgbFrame must hold at least 3 * width * height bytes; it is filled
        /// as separate R, G and B planes while the same values are set into the returned bitmap.
        /// </summary>
        public static Bitmap ConvertYUV2RGB(byte[] yuvFrame, byte[] rgbFrame, int width, int height)
        {
            // For 640 x 480, U starts at 307200 and V at 307200 + 76800 = 384000.
            int uPlaneOffset = width * height;
            int vPlaneOffset = width * height + (width * height >> 2);
            int u, v, y, uvIndex, rgbIndex;

            int rgbPlaneOffset = width * height;
            int rgbPlaneOffset_2 = rgbPlaneOffset * 2;
            int temp;

            Bitmap videoBitmap = new Bitmap(width, height);

            // Rows hold the R, G and B weights for (Y, U-128, V-128); the leading 1s are applied
            // by adding y directly below.
            double[,] v_yuv2rgb = new double[,]{ { 1, 0, 1.4022 }, { 1, -0.3456, -0.7145 }, { 1, 1.7710, 0 } };
            byte a, b, c;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // One chroma sample covers a 2 x 2 pixel block: at width 640, pixel (row 3,
                    // column 5) uses chroma index 1 * 320 + 2 = 322.
                    uvIndex = (i / 2) * (width / 2) + (j / 2);
                    rgbIndex = i * width + j;

                    //r
                    y = yuvFrame[(i * width + j)];
                    v = yuvFrame[vPlaneOffset + uvIndex] - 128;
                    // Worked example: Y 100 and V 200 give 100 + 72 * 1.4022 = 200.96, which is
                    // truncated to 200; results outside 0..255 are clamped on the next line.
                    temp = (int)(y + v * v_yuv2rgb[0, 2]);

                    rgbFrame[i * width + j] = (byte)(temp < 0 ? 0 : (temp > 255 ? 255 : temp));

                    //g
                    u = yuvFrame[uPlaneOffset + uvIndex] - 128;
                    v = yuvFrame[vPlaneOffset + uvIndex] - 128;
                    temp = (int)(y + u * v_yuv2rgb[1, 1] + v * v_yuv2rgb[1, 2]);

                    rgbFrame[rgbPlaneOffset + i * width + j] = (byte)(temp < 0 ? 0 : (temp > 255 ? 255 : temp));

                    //b
                    u = yuvFrame[uPlaneOffset + uvIndex] - 128;
                    temp = (int)(y + u * v_yuv2rgb[2, 1]);

                    rgbFrame[rgbPlaneOffset_2 + i * width + j] = (byte)(temp < 0 ? 0 : (temp > 255 ? 255 : temp));

                    a = rgbFrame[i * width + j];
                    b = rgbFrame[rgbPlaneOffset + i * width + j];
                    c = rgbFrame[rgbPlaneOffset_2 + i * width + j];
                    // The three-argument FromArgb takes red, green and blue and sets alpha to 255.
                    Color pixmap = Color.FromArgb(a, b, c);

                    videoBitmap.SetPixel(j, i, pixmap);
                }
            }

            return videoBitmap;
        }

        /// <summary>
        /// Reads exactly lens bytes into buffer from offset, looping over partial receives, and
        /// returns lens, or -1 on close or error. With lens 0 the loop is skipped and 0 is
        /// returned. Example: 100 bytes arriving as 60 then 40 leave recvbuff at 40, then 0, with
        /// ntotal at offset + 100.
        /// </summary>
        public static int GetSocket(Socket socket, byte[] buffer, int offset, int lens)
        {
            int recvbuff = lens;
            int nrecv = 0, ntotal = offset;
            Int32 timeout = 0;

            // Each blocking Receive waits at most 1000 ms before throwing TimedOut, which the
            // catch below retries.
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
            while (recvbuff != 0)
            {
                try
                {
                    Console.WriteLine("receive bytes:[" + recvbuff + "].");
                    nrecv = socket.Receive(buffer, ntotal, recvbuff, SocketFlags.None);
                    Console.WriteLine("receive bytes:[" + nrecv + "].");
                    // A zero-byte read counts toward the give-up limit. Because of the
                    // post-increment, the 33rd zero read in a row returns -1, after 32 sleeps of
                    // 10 ms.
                    if (nrecv <= 0)
                    {
                        if(timeout++ == 32){
                            return -1;
                        }
                        Thread.Sleep(10);
                        continue;
                    }

                    // Any read that returns data resets the zero-read counter.
                    timeout = 0;
                }
                catch (System.IO.IOException)
                {
                    Console.WriteLine("socket has been closed.");
                    return -1;
                }
                catch (ObjectDisposedException)
                {
                    return -1;
                }
                catch (SocketException se)
                {
                    // TimedOut is the 1 s receive timeout and WouldBlock a read with no data. Both are
                    // retried with no limit.
                    if (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock)
                    {
                        Thread.Sleep(10);
                        continue;
                    }
                    Console.WriteLine("socket error:[" + se.ErrorCode +"]");
                    return -1;
                }

                recvbuff -= nrecv;
                ntotal += nrecv;

                Console.WriteLine("last bytes:" + recvbuff);
            }

            return lens;
        }
        /// <summary>
        /// Connects to the URL's host and port (80 when an http URL names none), sends a minimal
        /// HTTP/1.1 GET with fixed headers and returns the connected socket without reading
        /// anything. The caller reads the reply from the socket and closes it.
        /// </summary>
        public static Socket GetURLResponse(string URL)
        {
            TcpClient tcpc = new TcpClient();
            Uri url = new Uri(URL);
            tcpc.Connect(url.Host, url.Port);
            
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0} {1} HTTP/1.1\r\n", "GET", url.PathAndQuery);
            sb.AppendFormat("Host:{0}\r\n", url.Host);
            sb.AppendFormat("Accept:*/*\r\n");
            sb.AppendFormat("Accept-Language:zh-cn\r\n");
            // The trailing \r\n\r\n ends the header block with an empty line; without it the
            // server would keep waiting for more headers.
            sb.AppendFormat("User-Agent:Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)\r\n\r\n");
            
            byte[] data = Encoding.UTF8.GetBytes(sb.ToString());
            tcpc.Client.Send(data);

            return tcpc.Client;
        }

        /// <summary>
        /// size is expected to equal Marshal.SizeOf of the struct's type, because StructureToPtr
        /// writes the whole struct into the size-byte block. fDeleteOld is false because the block
        /// is freshly allocated and holds no earlier struct.
        /// </summary>
        public static byte[] StructToBytes(object structObj, int size)
        {
            byte[] bytes = new byte[size];
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(structObj, structPtr, false);
            Marshal.Copy(structPtr, bytes, 0, size);
            Marshal.FreeHGlobal(structPtr);
            return bytes;
        }

        /// <summary>
        /// Returns null when bytes is shorter than the struct's marshalled size. Trailing bytes
        /// beyond that size are ignored, because only the first Marshal.SizeOf(type) bytes are
        /// copied.
        /// </summary>
        public static object BytesToStruct(byte[] bytes, Type type)
        {
            if (Marshal.SizeOf(type) > bytes.Length)
            {
                return null;
            }
            IntPtr structPtr = Marshal.AllocHGlobal(Marshal.SizeOf(type));
            Marshal.Copy(bytes, 0, structPtr, Marshal.SizeOf(type));
            object obj = Marshal.PtrToStructure(structPtr, type);
            Marshal.FreeHGlobal(structPtr); 
            return obj;
        }
    };
}
