// Stand-in for the processor's SDK (Crestron.SimplSharp.CrestronSockets), which no registry
// serves: a TCP client working over System.Net.Sockets, with the status events and asynchronous
// receives that HttpEventStream uses.
using System;
using System.Net.Sockets;
using System.Threading;

namespace Crestron.SimplSharp.CrestronSockets
{
    /// <summary>
    /// Connect and receive each run one blocking socket call on a pool thread and then call the
    /// callback, whatever the outcome. A receive that throws is reported as 0 bytes. SetStatus
    /// raises SocketStatusChange only on a real change, so a failed connect while already
    /// disconnected raises no event.
    /// </summary>
    public enum SocketStatus { SOCKET_STATUS_NO_CONNECT, SOCKET_STATUS_CONNECTED }

    public delegate void TCPClientSocketStatusChangeEventHandler(TCPClient myTCPClient, SocketStatus clientSocketStatus);
    public delegate void TCPClientConnectCallback(TCPClient myTCPClient);
    public delegate void TCPClientReceiveCallback(TCPClient myTCPClient, int numberOfBytesReceived);

    /// <summary>
    /// A TCP client. Callbacks and status events run on pool threads; a receive of 0 bytes means
    /// the peer closed the connection or it broke.
    /// </summary>
    public class TCPClient
    {
        private readonly string myAddress;
        private readonly int myPort;
        private Socket mySocket;

        public event TCPClientSocketStatusChangeEventHandler SocketStatusChange;

        public TCPClient(string addressToAcceptConnectionFrom, int portNumber, int bufferSize)
        {
            myAddress = addressToAcceptConnectionFrom;
            myPort = portNumber;
            IncomingDataBuffer = new byte[bufferSize];
            ClientStatus = SocketStatus.SOCKET_STATUS_NO_CONNECT;
        }

        public byte[] IncomingDataBuffer { get; private set; }

        public SocketStatus ClientStatus { get; private set; }

        public void ConnectToServerAsync(TCPClientConnectCallback callback)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    mySocket = new Socket(SocketType.Stream, ProtocolType.Tcp);
                    mySocket.Connect(myAddress, myPort);
                    SetStatus(SocketStatus.SOCKET_STATUS_CONNECTED);
                }
                catch (Exception)
                {
                    SetStatus(SocketStatus.SOCKET_STATUS_NO_CONNECT);
                }
                callback(this);
            });
        }

        public void ReceiveDataAsync(TCPClientReceiveCallback callback)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                int received = 0;
                try
                {
                    received = mySocket.Receive(IncomingDataBuffer);
                }
                catch (Exception)
                {
                }
                if (received == 0)
                    SetStatus(SocketStatus.SOCKET_STATUS_NO_CONNECT);
                callback(this, received);
            });
        }

        public void SendData(byte[] data, int length)
        {
            mySocket.Send(data, 0, length, SocketFlags.None);
        }

        public void DisconnectFromServer()
        {
            if (mySocket != null)
                mySocket.Close();
            SetStatus(SocketStatus.SOCKET_STATUS_NO_CONNECT);
        }

        public void Dispose()
        {
            if (mySocket != null)
                mySocket.Close();
        }

        private void SetStatus(SocketStatus status)
        {
            if (ClientStatus == status)
                return;
            ClientStatus = status;
            if (SocketStatusChange != null)
                SocketStatusChange(this, status);
        }
    }
}
