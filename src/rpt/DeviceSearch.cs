/*
 * Finds devices on the local network, shows one device's live video, and uploads firmware while
 * polling the device's upgrade state, reporting results to a window through synchronous Win32
 * messages. The constructor binds one non-blocking UDP client per active wired or wireless
 * interface with an IPv4 address. It then starts two background threads: one waits on those
 * clients for search replies, and the other polls the device named by selectIP for upgrade
 * progress. StartGokeSearch broadcasts a probe through every client. StartView and CloseView
 * manage a thread that pulls, decodes and hands on H.264 frames, and StartGokeFirmwareUpgrade
 * posts a file on its own thread. The loops end when Release sets exitFlag, closes the sockets and
 * joins the threads; selectIP is read and written only under recvingProgressLock.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;

using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using System.Runtime.InteropServices;

using Newtonsoft.Json;

namespace RPT
{
    /// <summary>
    /// 用于封装启动设备搜索/查看视频/固件升级的底层操作
    /// </summary>
    public class DeviceSearch
    {
        /// <summary>
        /// SendMessage is synchronous: it returns only after the target window has handled the
        /// message, so the senders below can free or unpin their buffer right after the call.
        /// </summary>
        public class WIN32API
        {
            [DllImport( "User32.dll", EntryPoint = "SendMessage" )]
            public static extern int SendMessage( IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam ); 
        }
        /// <summary>
        /// Message numbers passed as Msg: 1001 for a found device, 1101 for a command response and
        /// 1102 for upgrade progress.
        /// </summary>
        public class RPTMessage
        {       

            public const int OFFSET                 = 1000;

            public const int DEVICE_FOUND_GOKE      = OFFSET + 1;

            public const int DEVICE_COMMAND_RESPONSE= OFFSET + 101;

            public const int DEVICE_UPGRADE_PROGRESS= OFFSET + 102;
        };
        /// <summary>
        /// Filled from the device's JSON upgrade-state reply. upgrade_state is set only if it
        /// matches a key in that JSON, while IPStr is filled locally with the polled address.
        /// </summary>
        public class UpgradeData 
        {
            public int upgrade_state
            {
                get;
                set;
            }

            public String IPStr
            {
                get;
                set;
            }
        }

        /// <summary>
        /// One UdpClient per usable interface, built in the constructor and read by
        /// RecvDeviceProcess and StartGokeSearch.
        /// </summary>
        private ArrayList               searchs;
        private IPEndPoint              broadCastPoint;
        /// <summary>
        /// Window that receives every message sent by the background threads.
        /// </summary>
        private IntPtr                  hUI;
        private Thread                  hRecvThread;
        private Thread                  hViewThread;
        private Thread                  hSendFirmwareThread;
        private Thread                  hRecvProgressThread;
        /// <summary>
        /// Firmware file path, set before the upload thread starts and read by that thread.
        /// </summary>
        private String                  filepath;
        /// <summary>
        /// Target device for both the firmware upload and the progress polling; guarded by
        /// recvingProgressLock.
        /// </summary>
        private String                  selectIP;
        /// <summary>
        /// Device whose stream the view thread opens; StartView sets it before starting that
        /// thread.
        /// </summary>
        private String                  viewIP;

        /// <summary>
        /// Set only by Release; every background loop checks it on each pass.
        /// </summary>
        private Boolean                 exitFlag;
        /// <summary>
        /// Cleared by CloseView to end the stream loop without stopping the other threads.
        /// </summary>
        private Boolean                 viewFlag;
        private Object                  recvingProgressLock = new Object();


        private const int RECV_BUFF_SIZE = 1024 * 8;
        private const int SEND_BUFF_SIZE = 1024 * 8;

        /// <summary>
        /// Live-stream socket, assigned by the view thread. CloseView and Release close it so that
        /// a pending receive fails and the loop exits.
        /// </summary>
        Socket                          streamSocket;

        /// <summary>
        /// decFrm is rewritten by the decoder for each frame; decSet is filled in the constructor
        /// and used when the decoder is created.
        /// </summary>
        private H264Dec.hiH264_DEC_FRAME_S        decFrm;
        private H264Dec.hiH264_DEC_ATTR_S         decSet;
        private Playform                playform;
        /// <summary>
        /// 视频接收处理函数
        /// </summary>
        /// <param name="x"></param>
        private static void RecvStreamProcess( Object x )
        {
            // Runs on the view thread. It opens the live stream, then repeatedly reads a
            // fixed-size frame head and a frame body of the length that head gives. It decodes
            // each body and hands the resulting planes to the Playform, until viewFlag or exitFlag
            // ends the loop or a read fails.
            DeviceSearch device = x as DeviceSearch;

            if (x == null)
            {
                return;
            }
            string uri = "http://" + device.viewIP + "/livestream.cgi?streamid=1&audio=0";

            int nrecv = 0, frameheadsize = Marshal.SizeOf( typeof( GokeFrmStruct ) ), width, height;
            int framesize = 0;
            // 460800 bytes is one 640 x 480 4:2:0 frame (307200 * 1.5), matching the 40 x 30
            // macroblock decoder setting; it is also the largest frame body accepted.
            byte[] frame = new byte[460800], framehead = new byte[frameheadsize];
            

            // The decoder handle and the unmanaged copy buffer are released after the try block,
            // so they are freed whether the loop ends normally or through a caught exception.
            IntPtr decid = H264Dec.Hi264DecCreate(ref device.decSet);               //create h264 decode device
            IntPtr frameptr = Marshal.AllocHGlobal( frame.Length );
            try
            {
                //get server response
                device.streamSocket = CommoAPI.GetURLResponse( uri );
                while (!device.exitFlag && device.viewFlag)
                {
                    //receive frame head
                    nrecv = CommoAPI.GetSocket( device.streamSocket, framehead, 0, frameheadsize );
                    // GetSocket returns -1 once the socket is closed or fails, which is how
                    // CloseView and Release stop this loop.
                    if (nrecv < 0)
                    {
                        break;
                    }

                    Frame fheader = new Frame(framehead);
                    // A length outside 0..460800 would not fit in frame, so the loop stops instead
                    // of reading it.
                    if (fheader.FrameLength < 0 || fheader.FrameLength > frame.Length)
                    {
                        break;
                    }

                    //receive frame body
                    nrecv = CommoAPI.GetSocket( device.streamSocket, frame, 0, (int) fheader.FrameLength );
                    if (nrecv < 0)
                    {
                        break;
                    }

                    // On success GetSocket returns exactly the requested length, so framesize
                    // equals FrameLength here.
                    framesize = nrecv;

                    //copy to unmanaged enviroment
                    Marshal.Copy(frame, 0, frameptr, framesize);

                    //if there are no any error of decoding frame, reconstruct frame data
                    if (H264Dec.Hi264DecAU(decid, frameptr, (UInt32) framesize, 0, ref device.decFrm, 0) == 0 && device.decFrm.bError == 0)
                    {
                        // Plane sizes use the decoder's strides, so rows may include padding. With
                        // 480 rows, a Y stride of 640 and a UV stride of 320, Y is 307200 bytes
                        // and U and V are 76800 each, 460800 in all, which exactly fills frame. A
                        // larger total makes Array.Copy throw, ending the loop through the catch
                        // below.
                        uint yplanesize = device.decFrm.uHeight * device.decFrm.uYStride;
                        uint uplanesize = device.decFrm.uHeight * device.decFrm.uUVStride / 2;
                        uint vplanesize = uplanesize;
                        width = (int)device.decFrm.uWidth;
                        height = (int)device.decFrm.uHeight;

                        byte[] yplane = new byte[yplanesize];
                        byte[] uplane = new byte[uplanesize];
                        byte[] vplane = new byte[vplanesize];

                        Marshal.Copy(device.decFrm.pY, yplane, 0, (int) yplanesize);
                        Marshal.Copy(device.decFrm.pU, uplane, 0, (int) uplanesize);
                        Marshal.Copy(device.decFrm.pV, vplane, 0, (int) vplanesize);

                        // The decoded planes overwrite the received bitstream at the start of
                        // frame, packed as Y, then U, then V.
                        Array.Copy(yplane, 0, frame, 0, yplanesize);
                        Array.Copy(uplane, 0, frame, yplanesize, uplanesize);
                        Array.Copy(vplane, 0, frame, yplanesize + uplanesize, vplanesize);

                        device.playform.setYUVData(ref frame, width, height );
                    }

                    // Reset for each frame; the same frame and frameptr buffers are reused for the
                    // next read.
                    framesize = 0;
                    fheader = null;
                }

            }
            catch (Exception e)
            {
                Console.Write( "Access:[" + uri + "]:" + e.ToString());
            }

            H264Dec.Hi264DecDestroy( decid );
            Marshal.FreeHGlobal( frameptr );
        }
        /// <summary>
        /// Discovery receive loop. It waits on all search clients, and for every reply of exactly
        /// the search-struct size it sends DEVICE_FOUND_GOKE to the window with a pointer to the
        /// raw bytes. Errors, including those from sockets closed by Release, are logged and
        /// followed by a 200 ms pause before exitFlag is checked again.
        /// </summary>
        private static void RecvDeviceProcess( Object x )
        {
            DeviceSearch    device  = x as DeviceSearch;

            if (x == null)
            {
                return;
            }

            ArrayList datas = new ArrayList();
            while (!device.exitFlag)
            {
                try
                {
                    // Rebuilt on each pass because Socket.Select removes from the list every
                    // socket that has no data.
                    datas.Clear();
                    foreach (UdpClient ud in device.searchs)
                    {
                        datas.Add( ud.Client );
                    }

                    // The timeout is in microseconds, so 1000 is 1 ms. Select throws when the list
                    // is empty, so with no usable interface each pass ends in the catch and its
                    // 200 ms sleep.
                    Socket.Select( datas, null, null, 1000 );
                    // This is the broadcast destination, not the replying device, so the log line
                    // below shows the broadcast address.
                    IPEndPoint ipPoint = device.broadCastPoint;
                    foreach(Socket s in datas)
                    {
                        byte[] remoteData = new byte[Marshal.SizeOf( typeof( GokeDevSearchStruct ) )];
                        int size;
                        size = s.Receive(remoteData, SocketFlags.None);

                        if (size == Marshal.SizeOf(typeof(GokeDevSearchStruct)))
                        {
                            // The array is pinned so its address stays fixed while the window
                            // reads it during the synchronous SendMessage; wParam and lParam carry
                            // the same pointer.
                            GCHandle gch = GCHandle.Alloc(remoteData, GCHandleType.Pinned);
                            IntPtr ptr = gch.AddrOfPinnedObject();

                            Console.WriteLine("client recv from device ip:" + ipPoint.ToString());
                            WIN32API.SendMessage(device.hUI, RPTMessage.DEVICE_FOUND_GOKE, ptr, ptr);
                            if (gch.IsAllocated)
                            {
                                gch.Free();
                            }
                        }
                    }

                }
                catch (Exception exp)
                {
                    Console.WriteLine( exp.ToString() );
                    Thread.Sleep( 200 );
                }
            }

            Console.WriteLine( "client recv process exit." );
        }
        /// <summary>
        /// Upload thread body. It reads the target from selectIP under the lock, so
        /// StartGokeUpgradeProgress must have set it first. It then posts the file and prints the
        /// reply body, or an empty line when HTTPUpload returned null.
        /// </summary>
        private static void SendFirmwareProcess( Object x )
        {
            DeviceSearch device = x as DeviceSearch;
            if (x == null)
            {
                return;
            }
            Monitor.Enter(device.recvingProgressLock);
            String uri = "http://" + device.selectIP + "/upgrade_firmware.cgi";
            Monitor.Exit(device.recvingProgressLock);
            Console.WriteLine(HTTPUpload(uri, device.filepath) );
        }
        /// <summary>
        /// Progress poller. It idles in 100 ms steps while selectIP is null and retries after 100
        /// ms when a poll fails. After a successful poll it sends DEVICE_UPGRADE_PROGRESS and waits
        /// 2 s.
        /// </summary>
        private static void RecvProgressProcess( Object x )
        {
            DeviceSearch device = x as DeviceSearch;
            if (x == null)
            {
                return;
            }
            String ip= null;
            while (!device.exitFlag)
            {
                Monitor.Enter(device.recvingProgressLock);
                ip = device.selectIP;
                Monitor.Exit(device.recvingProgressLock);

                if (ip != null)
                {
                    UpgradeData upgrade = device.GetFirmwareUpgradeProgress(ip);
                    if (upgrade == null)
                    {
                        Thread.Sleep(100);
                        continue;
                    }

                    // A normal, unpinned GCHandle is passed rather than the object's address. The
                    // window gets the UpgradeData back with GCHandle.FromIntPtr(ptr).Target, and
                    // the handle is freed once the synchronous SendMessage returns.
                    GCHandle gch = GCHandle.Alloc(upgrade);
                    IntPtr ptr = (IntPtr)gch;

                    WIN32API.SendMessage(device.hUI, RPTMessage.DEVICE_UPGRADE_PROGRESS, ptr, ptr);

                    if (gch.IsAllocated)
                    {
                        gch.Free();
                    }

                    Thread.Sleep(2000);
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Reads the whole file into memory and POSTs it as the raw request body; the boundary in
        /// the content type is not used inside the body. Returns the reply text, or null if reading
        /// the file, sending or receiving fails.
        /// </summary>
        private static string HTTPUpload( string url, string path)
        {
            //创建HttpWebRequest实例
            HttpWebRequest webRequest = WebRequest.Create(url) as HttpWebRequest;
            
            CookieContainer cookieContainer = new CookieContainer();
            webRequest.CookieContainer = cookieContainer;
            webRequest.AllowAutoRedirect = true;
            //表单方式连接
            webRequest.Method = "POST";

            //这个分割符被用来分隔每个参数用的，里面的内容可以为任意字符。
            string boundary = DateTime.Now.Ticks.ToString("X"); // 随机分隔线
            webRequest.ContentType = "application/octet-stream;charset=utf-8;boundary=" + boundary;
            

            try
            {
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                byte[] nArrayD = new byte[fs.Length];
                fs.Read(nArrayD, 0, nArrayD.Length);
                fs.Close();

                Stream stream = webRequest.GetRequestStream();
                stream.Write(nArrayD, 0, nArrayD.Length);

                stream.Close();
            }
            catch (Exception)
            {
                return null;
            }
            //接收返回的数据
            try
            {
                // GetResponse also throws for HTTP error statuses, and this catch turns them into
                // null.
                HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                string readToEnd = reader.ReadToEnd();
                reader.Close();
                response.Close();
                return readToEnd;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 检索设备升级进度
        /// </summary>
        /// <param name="deviceIP">指定设备IP地址</param>
        /// <retruns>
        /// 返回 null 失败
        /// 返回   <类型：UpgradeData> 成功
        /// </retruns>
        private UpgradeData GetFirmwareUpgradeProgress(String deviceIP)
        {
            // GETs /device_upgrade_state and deserializes the body into UpgradeData, reading it
            // with the system default encoding. Any failure returns null. This includes a body of
            // literal JSON null, where data is null and setting IPStr throws into the empty catch.
            HttpWebRequest webRequest;
            HttpWebResponse response;
            UpgradeData data = null;

            webRequest = WebRequest.Create("http://" + deviceIP + "/device_upgrade_state") as HttpWebRequest;

            webRequest.Method = "GET";
            webRequest.UserAgent = "Mozilla/4.0";
            webRequest.KeepAlive = true;

            try
            {
                using (response = (HttpWebResponse)webRequest.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.Default))
                    {
                        data = (UpgradeData)JsonConvert.DeserializeObject(sr.ReadToEnd(), typeof(UpgradeData));

                        data.IPStr = deviceIP;
                    }
                    response.Close();

                    return data;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// 开始线程【发送固件升级文件】给设备
        /// </summary>
        /// <param name="filename">固件文件路径</param>
        /// <retruns>
        /// 返回 -1 失败，上一个发送还未完成
        /// 返回  0 成功
        /// </retruns>
        public int StartGokeFirmwareUpgrade( String filename )
        {
            // TimeSpan(1000) is 1000 ticks of 100 ns, that is 0.1 ms. A new upload starts only
            // when none has run or the previous one has already ended; otherwise -1 is returned
            // and filepath is left unchanged.
            TimeSpan ts = new TimeSpan(1000);
            if( hSendFirmwareThread == null || hSendFirmwareThread.Join( ts ))
            {
                this.filepath = filename;
                hSendFirmwareThread = new Thread( SendFirmwareProcess );
                hSendFirmwareThread.Start( this );
            }
            else
            {
                Console.WriteLine( "firmware still in uploading" );
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// 开始线程 发送搜索广播包
        /// </summary>
        /// <retruns>
        /// 返回 -1 失败
        /// 返回  0 成功
        /// </retruns>
        public int StartGokeSearch( )
        {
            // Sends the same 4-byte probe once through every client to the broadcast endpoint;
            // replies arrive on those clients and are handled by RecvDeviceProcess. Send errors
            // are not caught, and when no error is thrown 0 is returned.
            byte[] search_packet = new byte[4]{ (byte)'D', (byte)'H', 0x01, 0x01 };
            foreach (UdpClient ud in searchs)
            {
                Console.WriteLine( "network interface ip send request:" + ud.Client.LocalEndPoint.ToString() );
                for (int i = 0; i < 1; i++)
                {
                    ud.Send( search_packet, search_packet.Length, broadCastPoint );
                }
            }

            return 0;
        }

        /// <summary>
        /// selectIP is also the target of SendFirmwareProcess.
        /// </summary>
        public void StartGokeUpgradeProgress(String deviceIP)
        {
            Monitor.Enter(recvingProgressLock);
            // Setting a non-null address makes RecvProgressProcess start polling that device on
            // its next pass; null stops the polling.
            selectIP = deviceIP;
            Monitor.Exit(recvingProgressLock);
        }

        /// <summary>
        /// 配置设备UUID 以及 Server IP
        /// </summary>
        /// <param name="deviceIP">设备IP</param>
        /// <param name="uuid">用户自定义UUID</param>
        /// <param name="server">服务器ip</param>
        /// <retruns>
        /// 返回 -1 失败
        /// 返回  0 成功
        /// </retruns>
        public int SetupUUID( String deviceIP, String uuid, String server )
        {
            // The request is sent and the socket is closed at once without reading the reply, so 0
            // only means the request went out. Connect or send errors propagate to the caller.
            Socket tcp = CommoAPI.GetURLResponse("http://" + deviceIP + "/set_factory_param.cgi?deviceid=" + uuid + "&server=" + server);
           
            tcp.Close();

            return 0;
        }
        /// <summary>
        /// 【接收设备发送的视频】处理线程管理
        /// </summary>
        /// <param name="deviceIP">特定设备IP</param>
        /// <retruns>
        /// 返回 -1 失败
        /// 返回  0 成功
        /// </retruns>
        public int StartView( String deviceIP, Playform form )
        {
            // 0.1 ms wait. If a view is still running, it is closed and -1 is returned, so the
            // caller calls again to start a new one. Otherwise a new view of deviceIP starts.
            TimeSpan ts = new TimeSpan(1000);
            if (hViewThread != null)
            {
                if (!hViewThread.Join(ts))
                {
                    Console.Write("view thread still running.");
                    CloseView();
                    return -1;
                }
            }
            // All fields that the thread reads are set before it starts.
            viewFlag = true;
            playform = form;
            viewIP = deviceIP;
            hViewThread = new Thread(RecvStreamProcess);
            hViewThread.Start(this);
            return 0;
        }
        /// <summary>
        /// Stops the view thread and waits for it. Clearing viewFlag ends the loop at its next
        /// check, and closing the socket makes a pending receive fail so that check is reached.
        /// </summary>
        public void CloseView()
        {
            viewFlag = false;
            if (streamSocket != null)
            {
                streamSocket.Close();
            }
            if (hViewThread != null)
                hViewThread.Join();

            hViewThread = null;
        }

        /// <summary>
        /// 设备发现处理机构初始化
        /// </summary>
        /// <param name="hWnd">窗口句柄</param>
        /// <param name="srcPort">数据接收端端口</param>
        /// <param name="dstPort">数据发送端端口</param>
        public DeviceSearch( IntPtr hWnd, int srcPort, int dstPort )
        {
            // Decoder picture size is given in 16-pixel macroblocks: 40 x 30 is 640 x 480, the
            // size that the view thread's 460800-byte buffer holds.
            decSet.uPictureFormat = 0;
            decSet.uStreamInType  = 0;
            decSet.uPicWidthInMB  = 40;
            decSet.uPicHeightInMB = 30;
            decSet.uBufNum        = 8;
            decSet.uWorkMode      = 0x10;
            //第一步：获取本机所有的网络接口
            NetworkInterface[] networkinterfaces = NetworkInterface.GetAllNetworkInterfaces();

            //第二步：遍历网络地址，新建UDP通信
            searchs = new ArrayList();
            // Keeps only interfaces that are up, are Ethernet or Wi-Fi, and whose name lacks the
            // skipped adapter string. Each of these gets a client bound to its first IPv4 address
            // on srcPort; a bind failure, such as the port being in use, skips that interface.
            foreach (NetworkInterface ni in networkinterfaces)
            {
                IPInterfaceProperties ipp = ni.GetIPProperties();
                if (ni.OperationalStatus == OperationalStatus.Up)
                {
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet || 
                        ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        if (ni.Name.Contains( "VMware" ))
                        {
                            //这是个虚拟网卡
                            continue;
                        }
                        UnicastIPAddressInformationCollection uniCast = ipp.UnicastAddresses;
                        IPEndPoint ipEndPoint = null;
                        foreach (UnicastIPAddressInformation ip in uniCast)
                        {
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                ipEndPoint = new IPEndPoint( ip.Address, srcPort );
                                break;
                            }
                        }

                        if (ipEndPoint != null)
                        {
                            UdpClient udp = null;
                            try
                            {
                                udp = new UdpClient( ipEndPoint );
                            }
                            catch (System.Net.Sockets.SocketException)
                            {
                                udp = null;
                            }
                            if (udp != null)
                            {
                                Console.WriteLine( "network interface ip:" + ipEndPoint.Address.ToString() );
                                Console.WriteLine( "network interface name:" + ni.Name );
                                // Non-blocking because Select decides when to receive; a receive
                                // with no data throws WouldBlock.
                                udp.Client.Blocking = false;
                                searchs.Add( udp );
                                udp = null;
                            }
                        }
                    }
                }
            }

            // Limited-broadcast address on dstPort; StartGokeSearch sends every probe to this
            // endpoint.
            broadCastPoint = new IPEndPoint( IPAddress.Parse( "255.255.255.255" ), dstPort );
            hUI = hWnd;
            // The threads start last because they read searchs, hUI and broadCastPoint as soon as
            // they run.
            hRecvThread = new Thread( RecvDeviceProcess );
            hRecvThread.Start( this );
            hRecvProgressThread = new Thread( RecvProgressProcess );
            hRecvProgressThread.Start( this );
        }
        
        /// <summary>
        /// 设备发现模块，资源释放
        /// </summary>
        public void Release()
        {
            //发送终止信号
            exitFlag = true;
            // exitFlag is set first. Closing the clients and the stream socket then makes blocked
            // calls fail, so every thread reaches its exit check. The Joins wait for all threads,
            // including an upload in progress, and the polling thread may take up to its 2 s sleep
            // to notice.
            foreach (UdpClient ud in searchs)
            {
                ud.Close();
            }
            if (streamSocket != null)
            {
                streamSocket.Close();
            }
            if (hRecvThread != null)
                hRecvThread.Join();
            if (hViewThread != null)
                hViewThread.Join();
            if (hSendFirmwareThread != null)
                hSendFirmwareThread.Join();
            if (hRecvProgressThread != null)
                hRecvProgressThread.Join();

            hRecvThread = null;
            hViewThread = null;
            hSendFirmwareThread = null;
            hRecvProgressThread = null;
            searchs = null;
        }
    };
}
