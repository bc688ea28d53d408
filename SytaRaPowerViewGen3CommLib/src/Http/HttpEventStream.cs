using System;

namespace SytaRa.PowerViewGen3.CommLib.Http
{
	public class HttpEventStream
	{
		public event EventSupport.SocketStatusEventHandler OnSocketStatusChange;
		public event EventSupport.EventStreamEventHandler OnEventStreamChange;

		public event CCI.SimplSharp.Library.Components.EventArguments.StringEventHandler OnError;
		private Crestron.SimplSharp.CrestronSockets.TCPClient myClient = null;
		private string myIPAddress = string.Empty;
		private CCI.SimplSharp.Library.IO.Common.ByteBuffer myBuffer = null;

		/// <summary>
		/// Initializes an instance of the Event Stream service.
		/// </summary>
		/// <param name="ipAddress">The IP Address of the Gateway</param>
		public HttpEventStream(string ipAddress)
		{
			myIPAddress = ipAddress;

			myClient = new Crestron.SimplSharp.CrestronSockets.TCPClient(ipAddress, 80, 10000);
			myClient.SocketStatusChange += myClient_SocketStatusChange;
		}

		/// <summary>
		/// Starts the conversation
		/// </summary>
		public void Start()
		{
			// Start does nothing after Dispose, because Dispose clears both the address and the
			// client.
			if (!string.IsNullOrEmpty(myIPAddress) && myClient != null) myClient.ConnectToServerAsync(myClient_TCPClientConnectCallback);
		}

		/// <summary>
		/// Stops the conversation
		/// </summary>
		public void Stop()
		{
			if (myClient != null) myClient.DisconnectFromServer();
		}

		/// <summary>
		/// Gets a value indicating if the event service is connected.
		/// </summary>
		/// <returns></returns>
		public bool IsOnline()
		{
			// After Dispose this reports offline.
			return myClient != null ? myClient.ClientStatus == Crestron.SimplSharp.CrestronSockets.SocketStatus.SOCKET_STATUS_CONNECTED : false;
		}

		/// <summary>
		/// Gets a value that indicates the status of the event Stream.
		/// </summary>
		/// <returns></returns>
		public Crestron.SimplSharp.CrestronSockets.SocketStatus StreamStatus()
		{
			return myClient != null ? myClient.ClientStatus : Crestron.SimplSharp.CrestronSockets.SocketStatus.SOCKET_STATUS_NO_CONNECT;
		}

		/// <summary>
		/// General cleanup.
		/// </summary>
		public void Dispose()
		{
			myIPAddress = null;

			if (myBuffer != null)
			{
				myBuffer.Clear();
				myBuffer = null;
			}

			if (myClient != null)
			{
				myClient.SocketStatusChange -= myClient_SocketStatusChange;
				myClient.Dispose();
				myClient = null;
			}

		}

		#region SOCKET

		private void myClient_SocketStatusChange(Crestron.SimplSharp.CrestronSockets.TCPClient myTCPClient, Crestron.SimplSharp.CrestronSockets.SocketStatus clientSocketStatus)
		{
			//use the socket interaction to control the tcp connection
			//connect, disconnect 

			if (clientSocketStatus == Crestron.SimplSharp.CrestronSockets.SocketStatus.SOCKET_STATUS_CONNECTED)
			{
				// Receiving is armed before the request is sent, so the hub's reply cannot arrive
				// before anyone is listening for it.
				myTCPClient.ReceiveDataAsync(myClient_TCPClientReceiveCallback);

				System.Text.StringBuilder s = new System.Text.StringBuilder();
				// The request has no body and ends with an empty line, which closes the header
				// block. The hub then keeps the response open as the event stream.
				s.Append("GET /home/events HTTP/1.1\r\n");
				s.AppendFormat("Host: {0}\r\n", myIPAddress);
				s.Append("\r\n");

				byte[] msg = CCI.SimplSharp.Library.IO.Utilities.StringUtil.toByteArray(s.ToString());
				myTCPClient.SendData(msg, msg.Length);
			}

			// Listeners are told about every status, after any request has been sent.
			if (OnSocketStatusChange != null)
				OnSocketStatusChange(this, new EventSupport.SocketStatusEventArgs(clientSocketStatus));
		}
		/// <summary>
		/// This callback does nothing because the event request is sent from the status handler on
		/// SOCKET_STATUS_CONNECTED.
		/// </summary>
		private void myClient_TCPClientConnectCallback(Crestron.SimplSharp.CrestronSockets.TCPClient myTCPClient)
		{
		}
		private void myClient_TCPClientReceiveCallback(Crestron.SimplSharp.CrestronSockets.TCPClient myTCPClient, int numberOfBytesReceived)
		{
			// A zero-byte receive does not re-arm receiving, so no more data is read until the
			// socket reconnects.
			if (numberOfBytesReceived == 0)
			{
				//nothing was sent
			}
			else
			{
				// The finally block always re-arms receiving, even when reading or dispatching
				// throws, so one bad read does not stop the stream.
				try
				{
					//append buffer
					if (myBuffer == null) myBuffer = new CCI.SimplSharp.Library.IO.Common.ByteBuffer();
					// The buffer is created on first use and carries unfinished lines across
					// callbacks.
					myBuffer.Append(myTCPClient.IncomingDataBuffer, numberOfBytesReceived);

					//now try to find events..

					//get the char(10) index.
					int iterator = -1;
					// Only complete lines ending in a line feed are taken out. A partial line
					// stays in the buffer and is finished by later receives. Lines that do not
					// start with "{" are dropped, such as HTTP headers and blank lines.
					while (!((iterator = myBuffer.IndexOf("\n")) < 0))
					{
						//assign a string to the char(10)
						string json = myBuffer.Substring(0, iterator);

						//remove that line from the buffer
						myBuffer.Delete(0, iterator + 1);

						//make sure we process json
						if (json.StartsWith("{"))
						{
							// A line that cannot be parsed is reported and skipped, and the
							// following lines are still processed.
							try
							{
								//process
								Models.EventStreamResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.EventStreamResponse>(json);
								if (OnEventStreamChange != null)
									OnEventStreamChange(this, new EventSupport.EventStreamEventArgs(resp));
							}
							catch (Exception ex)
							{
								if (OnError != null)
									OnError(this, new CCI.SimplSharp.Library.Components.EventArguments.StringEventArgs(String.Format("TCPClientReceiveCallback.DeserializeObject: {0}", ex.Message)));
							}
						}
					}
				}
				catch (Exception ex)
				{
					if (OnError != null)
						OnError(this, new CCI.SimplSharp.Library.Components.EventArguments.StringEventArgs(String.Format("TCPClientReceiveCallback: {0}", ex.Message)));
				}
				finally
				{
					//start over.
					myTCPClient.ReceiveDataAsync(myClient_TCPClientReceiveCallback);
				}
			}
		}

		#endregion


	}
}
