using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Selmetra.Calibration.Logger;

namespace Selmetra.Communications
{
	/// <summary>
	/// Base class for Selmetra.Communications ports
	/// </summary>
	internal abstract class CommunicationPort : IDisposable
	{ 
		#region Delegates and Classes

		/// <summary>
		/// Qeueued operation
		/// </summary>
		protected internal class IOTask
		{
			protected internal CommunicationPort Parent;
			protected internal IOQuery Query;
			protected internal System.Text.StringBuilder ResponseBuffer;
			protected internal CommunicationPort.IOCallback Callback;
			protected internal int DelayRead;
			protected internal bool Blocking;
			protected internal bool CbWait;
			protected internal bool Retry;
			protected internal bool Abort;
			protected internal bool Events;

			public IOTask(CommunicationPort parentDevice, IOQuery q)
			{
				Parent = parentDevice;
				Query = q;
				Query.Task = this;
				DelayRead = Parent.DelayRead;
				ResponseBuffer = null;
				Callback = null;
				Abort = false;
				Blocking = false;
			}

			/// <summary>
			/// Executes the task: sends the command, reads the response and retries on error if required
			/// </summary>
			protected internal void TaskProc()
			{

				// Query
				Query.ResponseArray = null;
				// Status is reset before the loop so an aborted or disposed task, which skips the
				// loop, ends with status 0 and no leftover response or error from a previous run.
				Query.Status = 0;
				Query.ErrorMessage = String.Empty;
				Query.TimeStart = DateTime.MinValue;
				Parent.LibErrMsg = String.Empty;

				// queryloop
				if (!Parent._disposing & !Abort)
				{
					// Each pass takes the device lock, sends, reads, and on error waits DelayRetry
					// and clears the device. The pass repeats only while the status is positive,
					// Retry is set and the task is neither aborted nor disposing.
					do
					{

						// Lock client
						bool gotLock = false;
						// The device lock is taken in 5 ms attempts so the loop can leave as soon
						// as Abort or disposal is set. A blocking caller on the UI thread pumps
						// messages between attempts so the form stays responsive.
						while ((gotLock == false) && (Abort == false) && (Parent._disposing == false))
						{
							gotLock = Monitor.TryEnter(Parent._lockDev, 5);
							if (gotLock == false)
							{
								System.Threading.Thread.Sleep(1);
								if (Blocking) System.Windows.Forms.Application.DoEvents();
							}
						}


						// Go
						if (gotLock)
						{
                            try
                            {

                                // Mark task as active
                                Parent._currentActiveTask = this;

                                // If not already done, update start time for query	
                                if (Query.TimeStart == DateTime.MinValue)
                                    Query.TimeStart = DateTime.Now;

                                // Wait if required after last operation
                                WaitDelay(Parent._lastOpTime, Parent.DelayOp, false);

                                // Send command
                                Query.Status = 0;
                                Query.ErrorMessage = String.Empty;
                                // A query with no command (empty string and zero command bytes)
                                // skips sending and only reads. RearmForWakeup resets the notify
                                // event just before the send, so any WakeUp signalled after that
                                // point can cut the read delay short.
                                if (!String.IsNullOrEmpty(Query.Command) || Query.CommandByteCount > 0)
                                {
                                    RearmForWakeup();
                                    SendCmd();
                                }

                                // Get response
                                if ((!Abort & !Parent._disposing) && (Query.Status == 0))
                                {
                                    // Only type 2 (query) reads a response; type 1 is send-only
                                    // and stops after the send.
                                    if (Query.Type == 2)
                                    {
                                        // The read delay waits on the notify event, so a WakeUp
                                        // ends the wait early instead of waiting the full
                                        // DelayRead.
                                        WaitDelay(DateTime.Now, DelayRead, true);
                                        if (Parent.EnablePoll)
                                            // Poll
                                            WaitMav();
                                        if ((Query.Status == 0) && !Abort & !Parent._disposing)
                                            // Read
                                            GetResponse();
                                    }
                                }

                                // If we have errors, wait
                                if ((Query.Status > 0) & !Abort & !Parent._disposing)
                                {
                                    // The retry delay is always waited in full, because allowBreak
                                    // is false here. The device clear follows on every error, even
                                    // when Retry is false.
                                    WaitDelay(DateTime.Now, Parent.DelayRetry, false);

                                    // device clear port
                                    ClearPort();
                                }
                            }
                            finally
                            {

                                // Save time of operation for next delay
                                Parent._lastOpTime = DateTime.Now;

                                // Unlock client 
                                Monitor.Exit(Parent._lockDev);

                                // Mark task as inactive
                                Parent._currentActiveTask = null;
                            }

                        }


						// abort?
						if (Abort)
							Query.Status += 8;

						// Callback on error status
						if ((Query.Status > 0) & !Abort & !Parent._disposing &&
							Retry &&
							Parent.CallbackOnRetry)
							RunSub(this.Callback, Query, this.CbWait);



						// set error message
						if ((Query.Status <= 0) || Abort || Parent._disposing)
							Query.ErrorMessage = (Query.Status <= 0 ? String.Empty : "Task aborted by user");


						// return when successful (completed)
					} while ((Query.Status > 0) & (Retry & !Abort & !Parent._disposing));
				}


				// TimeEnd
				Query.TimeEnd = System.DateTime.Now;


				// Buffer
				if (Query.Status <= 0 && Query.Type == 2)
					if (ResponseBuffer != null && !Abort)
						ResponseBuffer.AppendLine(Parent.ByteArrayToString(Query.ResponseArray, Query.Status == -3));

				// LastAsyncQuery
				if (!Blocking)
					Parent.LastAsyncQuery = Query;

				// Callback
				if (!Retry || !Parent.CallbackOnRetry || Query.Status <= 0)
				{
					if (!Abort & !Parent._disposing)
						RunSub(this.Callback, Query, this.CbWait);
				}
			}

			/// <summary>
			/// Sleeps in 3 ms steps until delms has passed or, when allowBreak is set, until a
			/// WakeUp sets the notify flag. The flag is always cleared on exit, so a pending wake
			/// is consumed. A negative delay returns at once.
			/// </summary>
			private void WaitEvents(int delms, bool allowBreak)
			{

				if (delms < 0)
					return;

				DateTime startTime = System.DateTime.Now;
				double ms;

				do
				{
					ms = System.DateTime.Now.Subtract(startTime).TotalMilliseconds;

					if (Events)
						System.Windows.Forms.Application.DoEvents();

					System.Threading.Thread.Sleep(3);

				} while (ms < delms && !(allowBreak & Parent._notifyFlag));

				Parent._notifyFlag = false;
			}
            /// <summary>
            /// Pauses the current thread for the specified amount of time
            /// </summary>
			private void WaitDelay(System.DateTime fromTime, int delay, bool allowBreak)
			{
				double elapsedms = System.DateTime.Now.Subtract(fromTime).TotalMilliseconds;
				// The remaining wait is the delay minus the time already elapsed since fromTime.
				// For example, with a delay of 20 ms and 7 ms elapsed, the wait is 13 ms; if 25 ms
				// have elapsed, there is no wait.
				int sleepms = elapsedms >= delay ? 0 : (int)Math.Min(delay, delay - elapsedms);
				if (sleepms > 0)
				{
					if (allowBreak)
						Parent._notifyEvent.WaitOne(sleepms);
					else
						System.Threading.Thread.Sleep(sleepms);
				}
			}


			private void RearmForWakeup()
			{
				// reset event signal flag
				Parent._notifyEvent.Reset();
			}


            /// <summary>
            /// Polls the device until MAV is set or the read timeout expires
            /// </summary>
			private void WaitMav()
			{
				// Polls the status byte until MAV is seen or ReadTimeout runs out, waiting
				// DelayRereadOnTimeout between polls. When the timeout is reached, the result of
				// the last poll decides the status and error code.
				bool poll = false;
				bool mav = false;
				byte sb = 0;
				int pollerr = 0;
				String errmsg = String.Empty;
				System.DateTime timeTimer = System.DateTime.Now;
				do
				{
					poll = false;

					// Lock bus
					bool gotLock = false;
					// A negative InterfaceLockId means no bus lock is taken and calls go straight
					// to the port. Otherwise the id picks one of the shared static bus locks, so
					// it must stay within 0..100.
					if (Parent.InterfaceLockId >= 0)
					{
						while ((gotLock == false) & (Abort == false) & (Parent._disposing == false))
						{
							gotLock = Monitor.TryEnter(_lockBus[Parent.InterfaceLockId], 5);
							if (gotLock == false)
							{
								System.Threading.Thread.Sleep(1);
								if (Blocking) System.Windows.Forms.Application.DoEvents();
							}
						}
					}


					// Poll device
					if (gotLock | Parent.InterfaceLockId < 0)
					{
						try
						{
							pollerr = Parent.PollMav(ref mav, ref sb, ref Query.ErrorCode, ref errmsg);
						}
						catch (Exception ex)
						{
							Query.ErrorMessage = "Exception in 'PollMav': " + Environment.NewLine + ex.Message;
							if (ex.InnerException != null)
								Query.ErrorMessage += Environment.NewLine + ex.InnerException.Message;
							// With CatchInterfaceExceptions set, the exception becomes status 22
							// and polling goes on until the timeout. Otherwise the exception is
							// rethrown, after the bus lock has been released in finally.
							pollerr = -1;
							Query.ErrorCode = -1;
							Query.Status = 22;
							if (!Parent.CatchInterfaceExceptions)
								throw;
						}
						finally
						{
							if (gotLock)
								Monitor.Exit(_lockBus[Parent.InterfaceLockId]);
						}


						if (mav && pollerr == 0)
							Query.Status = 0;
						else
						{
							// Check timeouts
							if (System.DateTime.Now.Subtract(timeTimer).TotalMilliseconds < Parent.ReadTimeout)
							{
								poll = true;
							}
							else
							{

								poll = false;
								Query.Status = 19;

								switch (pollerr)
								{
									case 0:
										Query.ErrorCode = Helpers.CommunicationConstants.FCERR_TIMEOUT;
										Query.ErrorMessage = String.Format("Poll timeout: MAV not set (status: {0})", sb);
										break;
									case Helpers.CommunicationConstants.FCERR_TIMEOUT:
										Query.ErrorCode = Helpers.CommunicationConstants.FCERR_TIMEOUT;
										Query.ErrorMessage = "Poll timeout: cannot get status byte";
										break;
									// Code 120 marks an invalid session. Setting Abort stops every
									// retry, because a retry cannot succeed.
									case Helpers.CommunicationConstants.FCERR_INVALID_VISA_SESSION:
										Query.ErrorCode = Helpers.CommunicationConstants.FCERR_INVALID_VISA_SESSION;
										Query.ErrorMessage = "Invalid VISA session";
										Abort = true;
										break;
									default:
										// use the error message returned from PollMav
										Query.ErrorCode = pollerr;
										Query.ErrorMessage = "Poll error: " + errmsg;
										Query.Status = 22;
										break;
								}

							}
						}

						// Wait before next poll
						if (poll)
							WaitDelay(DateTime.Now, Parent.DelayRereadOnTimeout, true);
					}
				} while (!(!poll | Abort | Parent._disposing));
			}

            /// <summary>
            /// Sends the command (string or byte array) to the device
            /// </summary>
			private void SendCmd()
			{
				int cmderr = 0;
				bool gotLock = false;

				// Lock bus
				if (Parent.InterfaceLockId >= 0)
				{
					gotLock = false;
					while ((gotLock == false) & (Abort == false) & (Parent._disposing == false))
					{
						gotLock = Monitor.TryEnter(_lockBus[Parent.InterfaceLockId], 5);
						if (gotLock == false)
						{
							System.Threading.Thread.Sleep(1);
							if (Blocking) System.Windows.Forms.Application.DoEvents();
						}
					}
				}


				// Send
				if (gotLock | Parent.InterfaceLockId < 0)
				{
					try
					{
						// A nonzero CommandByteCount selects the binary send and takes priority
						// over the string command.
						if (Query.CommandByteCount > 0)
							cmderr = Parent.Send(Query.CommandBytes, Query.CommandByteCount, ref Query.ErrorCode, ref Query.ErrorMessage);
						else
							cmderr = Parent.Send(Query.Command, ref Query.ErrorCode, ref Query.ErrorMessage);
					}
					catch (Exception ex)
					{
						Query.ErrorMessage = "Exception in 'Send': " + Environment.NewLine + ex.Message;
						if (ex.InnerException != null)
							Query.ErrorMessage += Environment.NewLine + ex.InnerException.Message;
						cmderr = -1;
						Query.ErrorCode = -1;
						Query.Status = 4;
						if (!Parent.CatchInterfaceExceptions)
							throw;
					}
					finally
					{
						if (gotLock)
							Monitor.Exit(_lockBus[Parent.InterfaceLockId]);
					}

					if (cmderr == 0)
					{
						Query.Status = 0;
						return;
					}

					if (cmderr == Helpers.CommunicationConstants.FCERR_TIMEOUT)
					{
						Query.Status = 1;
						Query.ErrorCode = Helpers.CommunicationConstants.FCERR_TIMEOUT;
						Query.ErrorMessage = "Write timeout";
						return;
					}

					// Some libraries don't return standard codes
					Query.Status = 4;

					if (cmderr == Helpers.CommunicationConstants.FCERR_INVALID_VISA_SESSION)
					{
						Query.ErrorCode = Helpers.CommunicationConstants.FCERR_INVALID_VISA_SESSION;
						Query.ErrorMessage = "Invalid VISA session";
						Abort = true;
					}
				}
			}

           /// <summary>
           /// Receive response from a query command
           /// </summary>
			private void GetResponse()
			{
				bool read = false;
				int readType = 0;
				int readerr = 0;
				System.DateTime timeTimer = System.DateTime.Now;
				// Keeps reading chunks and appending them to ResponseArray until a read ends
				// without a timeout. Each chunk that arrives restarts the ReadTimeout window, so
				// the timeout counts from the last data received, not from the start of the read.
				do
				{
					read = false;

					bool eoi = true;
					Byte[] rawData = null;


					// Lock bus
					bool gotLock = false;
					if (Parent.InterfaceLockId >= 0)
					{
						while ((gotLock == false) && (Abort == false) && (Parent._disposing == false))
						{
							gotLock = Monitor.TryEnter(_lockBus[Parent.InterfaceLockId], 5);
							if (gotLock == false)
							{
								System.Threading.Thread.Sleep(1);
								if (Blocking) System.Windows.Forms.Application.DoEvents();
							}
						}
					}


					// Read from device
					if (gotLock | Parent.InterfaceLockId < 0)
					{
						try
						{
							readerr = Parent.ReceiveByteArray(ref rawData, ref eoi, ref Query.ErrorCode, ref Query.ErrorMessage);
						}
						catch (Exception ex)
						{
							Query.ErrorMessage = "Exception in 'ReceiveByteArray': " + Environment.NewLine + ex.Message;
							if (ex.InnerException != null)
								Query.ErrorMessage += Environment.NewLine + ex.InnerException.Message;
							readerr = -1;
							Query.ErrorCode = -1;
							Query.Status = 6;
							if (!Parent.CatchInterfaceExceptions)
								throw;
						}
						finally
						{
							if (gotLock)
								Monitor.Exit(_lockBus[Parent.InterfaceLockId]);
						}


						// The data is appended only when the read succeeded. Chunks from earlier
						// timed-out reads are kept, so a later timeout can return a partial
						// ResponseArray.
						if (readerr == 0 & rawData != null)
						{
							CopyOrAppendArray(rawData, ref Query.ResponseArray);

							timeTimer = System.DateTime.Now;
						}


						// A missing EOI counts only when CheckEoi is enabled. In that case a
						// successful read gets status -3 instead of 0.
						bool checkEOI = (!eoi & Parent.CheckEoi);

						// readType is only counted here and is never read afterwards.
						++readType;

						if (readerr == 0)
						{
							Query.Status = (checkEOI ? -3 : 0);
						}
						else if (readerr == Helpers.CommunicationConstants.FCERR_TIMEOUT)
						{
							// Check timeouts
							if (System.DateTime.Now.Subtract(timeTimer).TotalMilliseconds < Parent.ReadTimeout)
							{
								read = true;
								++readType;
							}
							else
							{
								read = false;
								Query.Status = 3;
								Query.ErrorCode = Helpers.CommunicationConstants.FCERR_TIMEOUT;
								Query.ErrorMessage = "Read timeout";
								if (checkEOI)
									Query.ErrorMessage += "  (EOI not set)";
							}
						}
						else
						{
							// Some libraries don't return standard codes
							Query.Status = 6;

							if (readerr == Helpers.CommunicationConstants.FCERR_INVALID_VISA_SESSION)
							{
								Query.ErrorCode = Helpers.CommunicationConstants.FCERR_INVALID_VISA_SESSION;
								Query.ErrorMessage = "Invalid VISA session";
								Abort = true;
							}
						}

						// Wait before next read
						if (read)
							WaitDelay(DateTime.Now, Parent.DelayRereadOnTimeout, true);
					}


				} while (!(!read | Abort | Parent._disposing));
				// Parameters are cleared after every read, even a failed one, so values from a
				// previous read are never left in place.
				Parent.ClearParameters();
			}

            /// <summary>
            /// Clears the device port, repeating on error if retry is enabled
            /// </summary>
			private void ClearPort()
			{
				int cmderr = 0;
				String errMsg = String.Empty;
				int retryCount = 0;
				// The device clear is repeated every DelayRetry until it succeeds, but only when
				// Retry is set. Without Retry it is tried once.
				do
				{

					++retryCount;

					// Lock bus
					bool gotLock = false;
					if (Parent.InterfaceLockId >= 0)
					{
						gotLock = false;
						while ((gotLock == false) & (Abort == false) & (Parent._disposing == false))
						{
							gotLock = Monitor.TryEnter(_lockBus[Parent.InterfaceLockId], 5);
							if (gotLock == false)
							{
								System.Threading.Thread.Sleep(1);
								if (Blocking) System.Windows.Forms.Application.DoEvents();
							}
						}
					}


					// Clear device
					if (gotLock | Parent.InterfaceLockId < 0)
					{
						try
						{
							cmderr = Parent.ClearPort(ref Query.ErrorCode, ref errMsg);
						}
						catch (Exception ex)
						{
							// Clear messages are appended to the existing error instead of
							// replacing it, so the original send or read error is kept. Trim
							// removes the leading newline when no earlier message exists.
							Query.ErrorMessage = (Query.ErrorMessage + Environment.NewLine + "Exception in 'ClearPort': " + Environment.NewLine + ex.Message).Trim();
							if (ex.InnerException != null)
								Query.ErrorMessage = (Query.ErrorMessage + Environment.NewLine + ex.InnerException.Message).Trim();
							cmderr = -1;
							Query.ErrorCode = -1;
							if (!Parent.CatchInterfaceExceptions)
								throw;
						}
						finally
						{
							if (gotLock)
								Monitor.Exit(_lockBus[Parent.InterfaceLockId]);
						}


						if (cmderr != 0)
						{
							Query.Status = 4;
							// The port's clear message is added only on the first failed attempt,
							// so repeated retries do not fill the message.
							if (retryCount == 1)
								Query.ErrorMessage = (Query.ErrorMessage + Environment.NewLine + errMsg).Trim();
							WaitDelay(DateTime.Now, Parent.DelayRetry, true);
						}
						else
						{
							Query.ErrorMessage = (Query.ErrorMessage + Environment.NewLine + "Device cleared").Trim();
						}
					}

				} while (!(cmderr == 0 | !Retry | Abort | Parent._disposing));

			}
            /// <summary>
            /// Appends new data to the current working array
            /// </summary>
            /// <param name="front"> new array to append </param>
            /// <param name="back"> current working array </param>
			private void CopyOrAppendArray(Byte[] front, ref Byte[] back)
			{
				// Appends front to the end of back. When back is still null, it takes the front
				// array itself rather than a copy.
				if (front == null)
					return;
				if (back == null)
				{
					// simple assign for first call (back is filled first 
					// time through)
					back = front;
					return;
				}
				else
				{
					// get the length of the back
					int backLen = back.Length;

					// resize the back to the calculated length
					Array.Resize(ref back, backLen + front.Length);

					// copy the new data to the end of the back
					Array.Copy(front, 0, back, backLen, front.Length);
				}
			}

			/// <summary>
			/// The immediate flag is not used: the callback always runs synchronously on the
			/// calling thread. An exception it throws is caught only when CatchCallbackExceptions is set.
			/// </summary>
			private void RunSub(CommunicationPort.IOCallback dsub, IOQuery q, bool immediate)
			{
				if (dsub == null)
					return;

				if (!Parent.CatchCallbackExceptions)
				{
					dsub.Invoke(q);
					return;
				}

				try
				{
					dsub.Invoke(q);
				}
				catch (Exception ex)
				{
					Helpers.LogHelper.CommLogger?.Log(ex, true);
				}
			}
		}

		/// <summary>
		/// Definition of callback for PortIO
		/// </summary>
		public delegate void IOCallback(IOQuery q);


		#endregion


		#region Private Variables

		protected Queue<IOTask> Tasks;
		private readonly object _lockQueue = new object();

		/// <summary>
		/// Device lock object
		/// </summary>
		private readonly object _lockDev = new object();

		/// <summary>
		/// Event to monitor incoming access to port
		/// </summary>
		protected System.Threading.EventWaitHandle QueueEvent = new System.Threading.AutoResetEvent(false);
		/// <summary>
		/// Event to wake up tasks that are blocking
		/// </summary>
		private System.Threading.EventWaitHandle _notifyEvent = new System.Threading.AutoResetEvent(false);

		/// <summary>
		/// There is one static lock per bus id, shared by all ports, so ports on the same interface
		/// never use the bus at the same time.
		/// </summary>
		private static object[] _lockBus;
		private System.Threading.Thread _asyncThread;
		private bool _disposing;
		private bool _portDisposed;
		/// <summary>
		/// The last operation involving the device port
		/// </summary>
		private System.DateTime _lastOpTime;
		private volatile IOTask _currentAsyncTask;
		private IOTask _currentBlockingTask;
		private volatile IOTask _currentActiveTask;
		#endregion


		/// <summary>
		/// Creates the port and starts the async task thread
		/// </summary>
		public CommunicationPort()
		{

			DelayOp = 1;
			DelayRead = 20;
			DelayRereadOnTimeout = 80;
			// All timing values are in milliseconds. The defaults are a 1 s pause before retrying
			// and a 30 s read timeout.
			DelayRetry = 1000;
			ReadTimeout = 30000;
			CatchInterfaceExceptions = true;
			CatchCallbackExceptions = true;
			CallbackOnRetry = true;
			MaxTasks = 50;
			CheckEoi = true;
			EventsAllowed = true;
			EnablePoll = false;
			StripCrLf = true;


			// Async queue
			Tasks = new Queue<IOTask>();
			_currentAsyncTask = null;
			_currentBlockingTask = null;

			_currentActiveTask = null;

			// The background thread is started in the base constructor, before any derived
			// constructor has run. It may start dequeuing as soon as tasks arrive.
			_asyncThread = new System.Threading.Thread(AsyncThreadProc);
			_asyncThread.IsBackground = true;
			_asyncThread.Start();
			_lastOpTime = System.DateTime.Now;
			_disposing = false;

		}
		#region IDisposable Support
		/// <summary>
		/// Destructor
		/// </summary>
		~CommunicationPort()
		{
			try
			{
				// The finalizer releases the port only if Dispose has not already done so.
				// _portDisposed is set even if DisposePort throws, so the port is never released
				// twice.
				if (!_portDisposed) DisposePort();
			}
			finally
			{
				_portDisposed = true;
			}

		}



		/// <summary>
		/// Dispose the port: shuts down port (if open), releases port (if still owned by instance), releases resource manager, and 
		/// unbinds callbacks for events
		/// </summary>
		public void Dispose()
		{
            Helpers.LogHelper.CommLogger?.Log("Dispose", LogMessageVerbosity.Detailed);

			if (_disposing)
				return;

			// Tasks are aborted before _disposing is set. This lets running loops leave through
			// the Abort checks and skip their callbacks.
			AbortAllTasks();

			_disposing = true;

			QueueEvent.Set();
			// A null task in the queue tells AsyncThreadProc to return. It is enqueued even when
			// the queue is full.
			EnqueueTask(null);
			// The worker thread gets up to 3 s to finish its current task before it is forcibly
			// aborted.
			if (!_asyncThread.Join(3000))
				_asyncThread.Abort();
			QueueEvent.Close();
			_notifyEvent.Close();


			// close port
			if (!_portDisposed)
			{
				try
				{
					DisposePort();
					_portDisposed = true;
					GC.SuppressFinalize(this);
				}
				catch { }
			}


		}
		#endregion

		/// <summary>
		/// Flush contents of input buffer (serial port only)
		/// </summary>
		public abstract bool FlushInputBuffer();



		/// <summary>
		/// Set timeout for device (if supported) (effective after EnableTimeout() is called)
		/// </summary>
		/// <param name="timeout"> Timeout in VI_TMO_xxx enumeration </param>
		public abstract void SetTimeout(int timeout);


		/// <summary>
		/// Set termination character for session (if supported)
		/// </summary>
		/// <param name="terminator"> Termination character </param>
		public abstract void SetTerminator(string terminator);

		/// <summary>
		/// Port clear
		/// </summary>
		/// <returns> 0 if successful <br/>
		/// non zero if error; errCode and errMsg may (may-not) be set </returns>
		protected abstract int ClearPort(ref int errCode, ref String errMsg);

		/// <summary>
		/// Sends string
		/// </summary>
		/// <returns> 0 if successful <br/>
		/// non zero if error; errCode and errMsg may (may-not) be set </returns>
		protected abstract int Send(string cmd, ref int errCode, ref String errMsg);



		/// <summary>
		/// Send byte array
		/// </summary>
		/// <param name="count">Number of bytes to send; remaining bytes ignored</param>
		/// <returns> 0 if successful <br/>
		/// non zero if error; errCode and errMsg may (may-not) be set </returns>
		protected abstract int Send(byte[] cmd, int count, ref int errCode, ref String errMsg);






		/// <summary>
		/// Poll for Request for Service
		/// </summary>
		/// <param name="mav"> true: MAV is set </param>
		/// <returns> 0 if successful <br/>
		/// non zero if error; errCode and errMsg may (may-not) be set </returns>
		protected abstract int PollMav(ref bool mav, ref byte statusByte, ref int errCode, ref string errMsg);


		/// <summary>
		/// Read data and receives it in Byte array
		/// </summary>
		/// <param name="arr"> read data</param>
		/// <param name="eoi"> EOI flag </param>
		/// <returns> 0 if successful <br/>
		/// non zero if error; errCode and errMsg may (may-not)  be set </returns>
		protected abstract int ReceiveByteArray(ref byte[] arr, ref bool eoi, ref int errCode, ref String errMsg);



		/// <summary>
		/// Shut down and close port, release port resources, interrupt object and resource manager (if applicable)
		/// </summary>
		protected abstract void DisposePort();




		private bool _notifyFlag;


		/// <summary>
		/// Number of pending tasks in async task queue
		/// </summary>
		/// <returns> number of tasks currently queued in async queue </returns>
		public int PendingTasks()
		{
			int res;
			lock (_lockQueue)
			{
				res = Tasks.Count;
			}

			return res;
		}


		/// <summary>
		/// Number of pending tasks in async task queue to execute before specified time
		/// </summary>
		/// <param name="t"> Time </param>
		/// <returns> Number of queued tasks to execute before specified time </returns>
		public int PendingTasks(DateTime t)
		{
			int res = 0;
			lock (_lockQueue)
			{
				foreach (IOTask it in Tasks)
				{
					if (it != null)
						if (it.Query.TimeCall <= t)
							res++;
				}
			}

			return res;
		}

		/// <summary>
		/// Number of pending tasks with the specified command string in async task queue
		/// </summary>
		/// <param name="cmd">Lookup command</param>
		/// <returns> Number of queued tasks with the specified command string </returns>
		public int PendingTasks(string cmd)
		{
			int res = 0;
			lock (_lockQueue)
			{
				foreach (IOTask it in Tasks)
				{
					// This comparison is case-insensitive. A queued task with a null command, or a
					// null cmd argument, throws here.
					if (it != null)
						if (it.Query.Command.ToUpper().Equals(cmd.ToUpper()))
							res++;
				}
			}

			return res;
		}

		/// <summary>
		/// Number of pending tasks with specified tag in async task queue
		/// </summary>
		/// <param name="tag">Lookup tag</param>
		/// <returns> Number of queued tasks with the specified tag </returns>
		public int PendingTasks(int tag)
		{
			int res = 0;
			lock (_lockQueue)
			{
				foreach (IOTask it in Tasks)
				{
					if (it != null)
						if (it.Query.Tag.Equals(tag))
							res++;
				}
			}

			return res;
		}


		/// <summary>
		/// Marks all queued, running and blocking tasks as aborted
		/// </summary>
		public void AbortAllTasks()
		{
			// Setting the flag under the queue lock only marks the tasks. Each task stops at its
			// next Abort check; a call that is already in progress in the port library is not
			// interrupted.
			lock (_lockQueue)
			{
				foreach (IOTask it in Tasks)
				{
					if (it != null)
						it.Abort = true;
				}

				try
				{
					if (_currentAsyncTask != null)
						_currentAsyncTask.Abort = true;
					if (_currentBlockingTask != null)
						_currentBlockingTask.Abort = true;
					if (_currentActiveTask != null)
						_currentActiveTask.Abort = true;
				}
				catch { }
			}
		}



		/// <summary>
		/// Flag to check the EOI state of received data; a response without EOI is marked as partial.
		/// </summary>
		public bool CheckEoi { get; set; }



		/// <summary>
		/// Flag to set polling before reading data after command is sent 
		/// Not honored for all ports.  Not relevant for async port.
		/// </summary>
		public bool EnablePoll { get; set; }


		/// <summary>
		/// Interface queue maximum capacity
		/// </summary>
		public int MaxTasks { get; set; }


		/// <summary>
		/// Name of port bound to this instance
		/// </summary>
		public string PortName { get; set; }


		/// <summary>
		/// Check for pending asynchronous tasks and wait for completion of queue
		/// </summary>
		public void WaitAsync()
		{
			// Waits for every task that was queued up to now, a couple of ticks ahead so tasks
			// created in this same instant are included.
			WaitAsync(System.DateTime.Now.AddTicks(2));
		}


		/// <summary>
		/// Check for pending asynchronous tasks and wait for completion 
		/// of queue up to specified time 
		/// </summary>
		public void WaitAsync(DateTime ts)
		{

			bool tasksEmpty;
			bool noepqOk;

			do
			{
				// The running task is read before the queue is counted. A task counts as still
				// pending while it runs, if it was called at or before ts.
				IOTask itask = _currentAsyncTask;
				int eqCount = PendingTasks(ts);
				int tasksCount = PendingTasks();

				// Tasks in process?
				tasksEmpty = (eqCount == 0);

				// No EPQ tasks pending
				noepqOk = (itask == null) || itask.Query.TimeCall > ts;

				// Messages are pumped while waiting, so this can be called from the UI thread.
				// Event handlers may run again during the wait.
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(1);
			} while (!((tasksEmpty && noepqOk) | _disposing));


		}

		/// <summary>
		/// Execute ASYNCHRONOUS command to send string command to connected device and 
		/// read response given after completing action
		/// </summary>
		/// <returns>
		///  0: if no synchronous (i.e. invalid interface) error occurs (but this does not guarantee the 
		///  async command will be successful - Async commands make return errors, and call 
		///  the error the callback funciton to report any asynchronous errors that occur)
		///  other value if sychonous errors occur
		/// </returns>
		public int QueryAsync(string cmd, IOCallback callback, bool retry)
		{
			return MakeQueryAsync(cmd, null, callback, true, retry, 0);
		}
		/// <summary>
		/// ASYNCHRONOUS command to send string command to connected device and 
		/// read response given after completing action
		/// </summary>
		/// <returns>
		///  0: if no synchronous (i.e. invalid interface) error occurs (but this does not guarantee the 
		///  async command will be successful - Async commands make return errors, and call 
		///  the error the callback funciton to report any asynchronous errors that occur)
		///  other value if sychonous errors occur
		/// </returns>
		public int QueryAsync(string cmd, IOCallback callback, bool retry, bool cbWait, int tag)
		{
			return MakeQueryAsync(cmd, null, callback, cbWait, retry, tag);
		}
		/// <summary>
		/// Execute ASYNCHRONOUS command to send string command to connected device and 
		/// read response given after completing action
		/// </summary>
		/// <returns>
		///  0: if ok
		///  other value if error
		/// </returns>
		public int QueryAsync(string cmd, StringBuilder responseBuffer, bool retry)
		{
			return MakeQueryAsync(cmd, responseBuffer, null, false, retry, 0);
		}
		/// <summary>
		/// ASYNCHRONOUS command to send string command to connected device and 
		/// read response given after completing action
		/// </summary>
		/// <returns>
		///  0: if ok
		///  other value if error
		/// </returns>
		public int QueryAsync(string cmd, StringBuilder responseBuffer, bool retry, int tag)
		{
			return MakeQueryAsync(cmd, responseBuffer, null, false, retry, tag);
		}
		/// <summary>
		/// ASYNCHRONOUS command to send string command to connected device.  Do not wait for, or check, response.
		/// </summary>
		/// <returns>
		///  0: if no synchronous (i.e. invalid interface) error occurs (but this does not guarantee the 
		///  async command will be successful - Async commands make return errors, and call 
		///  the error the callback funciton to report any asynchronous errors that occur)
		///  other value if sychonous errors occur
		/// </returns>
		public int SendAsync(string cmd, IOCallback callback, bool retry, bool cbWait, int tag)
		{
			return MakeSendAsync(cmd, callback, cbWait, retry, tag);
		}


		/// <summary>
		/// ASYNCHRONOUS command to send string command to connected device.  Do not wait for, or check, response.
		/// </summary>
		/// <returns>
		///  0: if no synchronous (i.e. invalid interface) error occurs (but this does not guarantee the 
		///  async command will be successful - Async commands make return errors, and call 
		///  the error the callback funciton to report any asynchronous errors that occur)
		///  other value if sychonous errors occur
		/// </returns>
		public int SendAsync(string cmd, bool retry)
		{
			return MakeSendAsync(cmd, null, false, retry, 0);
		}


		public volatile IOQuery LastAsyncQuery;




		/// <summary>
		/// Check whether CommunicationPort is currently performing a blocking activity.
		/// Do not use for async activities
		/// </summary>
		/// <returns> TRUE: pending blocking activity IFace currently busy FALSE: No activity </returns>
		public bool IsBlocking()
		{
			return !(_currentBlockingTask == null);
		}


		/// <summary>
		/// Synchronous (blocking) command to send string command to connected device.  Returns error code and response.
		/// </summary>
		/// <param name="q"> IOQuery struct that will be filled with the response </param>
		/// <returns>
		///  0: if ok
		///  other value if error
		///   -1: error: blocking call already in progress
		///   
		/// Upon exit LastErrorMessage and LastErrorCode are updated to report status.
		/// </returns>
		public int QueryBlocking(string cmd, out IOQuery q, bool retry)
		{
            Helpers.LogHelper.CommLogger?.Log("QueryBlocking (IOQuery): cmd: " + cmd + " retry: " + retry, LogMessageVerbosity.Detailed);
			q = new IOQuery(2, cmd, 0);

			if (_disposing)
			{
				q.Status = -2;
				return q.Status;
			}

			// The check and the later Interlocked.Exchange are separate steps, so this only guards
			// against re-entry on the same thread, for example through DoEvents. It does not make
			// the check-then-set atomic.
			if (_currentBlockingTask != null)
			{
				// Currently in a blocking call
				q.Status = -1;
				q.ErrorMessage = "blocking call in progress";
				return q.Status;
			}

			IOTask itask = new IOTask(this, q);
			itask.CbWait = false;
			itask.Retry = retry;
			itask.Events = EventsAllowed;
			itask.DelayRead = DelayRead;
			itask.Blocking = true;
			// Blocking tasks run directly on the calling thread and never enter the queue. They
			// compete with the async thread only for the device lock.
			itask.Query.TimeCall = System.DateTime.Now;

			RunBlockingTask(itask);


			return q.Status;
		}

		/// <summary>
		/// Synchronous (blocking) command to send string command to connected device.  Returns error code and response as string.
		/// </summary>
		/// <param name="resp"> Device response </param>
		/// <returns>
		///   0: if ok
		///  other value if error
		///  -1: error: blocking call already in progress
		/// Upon exit LastErrorMessage and LastErrorCode are updated to report status.
		/// </returns>
		public int QueryBlocking(string cmd, out string resp, bool retry)
		{
            Helpers.LogHelper.CommLogger?.Log("QueryBlocking (string): cmd: " + cmd + " retry: " + retry, LogMessageVerbosity.Detailed);

			resp = null;

			// Return abort
			if (_disposing)
				return -2;

			// Return not ready, if someone else is currently in a blocking call
			if (_currentBlockingTask != null)
			{
				// Currently in a blocking call
				LibErrMsg = "Blocking call in progress";
				return -1;
			}

			IOQuery q;
			int res = QueryBlocking(cmd, out q, retry);
			if (q != null)
				if (q.ResponseArray != null)
					resp = q.ResponseAsString;
			return res;
		}




		/// <summary>
		/// Synchronous (blocking) command to send string command to connected device.  Returns error code and response as byte array.
		/// </summary>
		/// <param name="resp"> Response read from device. Could be a partial response </param>
		/// <returns>
		///   0: if ok
		///  other value if error
		///  -1: error: blocking call already in progress
		/// Upon exit LastErrorMessage and LastErrorCode are updated to report status.
		/// </returns>
		public int QueryBlockingBinary(string cmd, out Byte[] resp, bool retry)
		{
            Helpers.LogHelper.CommLogger?.Log("QueryBlockingBinary: cmd: " + cmd + " retry: " + retry, LogMessageVerbosity.Detailed);

			resp = null;

			// Return abort
			if (_disposing)
				return -2;

			// Return not ready, if someone else is currently in a blocking call
			if (_currentBlockingTask != null)
			{
				// Currently in a blocking call
				LibErrMsg = "Blocking call in progress";
				return -1;
			}

			IOQuery q;
			int res = QueryBlocking(cmd, out q, retry);
			if (q != null)
				if (q.ResponseArray != null)
					resp = q.ResponseArray;
			return res;
		}




		/// <summary>
		/// Synchronous (blocking) command to send string command to connected device.  Returns error code and response as byte array.
		/// </summary>
		/// <param name="resparr"> Response read from device. Could be a partial response </param>
		/// <returns>
		///  0: if ok
		///  other value if error
		///  -1: error: blocking call already in progress
		/// Upon exit LastErrorMessage and LastErrorCode are updated to report status.
		/// </returns>
		public int QueryBlocking(string cmd, out Byte[] resparr, bool retry)
		{
            Helpers.LogHelper.CommLogger?.Log("QueryBlocking (byte[]): cmd: " + cmd + " retry: " + retry, LogMessageVerbosity.Detailed);
			resparr = null;

			// Return abort
			if (_disposing)
				return -2;

			// Return not ready, if someone else is currently in a blocking call
			if (_currentBlockingTask != null)
			{
				// Currently in a blocking call
				LibErrMsg = "Blocking call in progress";
				return -1;
			}

			IOQuery q;
			int res = QueryBlocking(cmd, out q, retry);
			// Unlike QueryBlockingBinary, this goes through ResponseAsByteArray rather than
			// returning ResponseArray directly.
			if (q != null)
				resparr = q.ResponseAsByteArray;
			return res;
		}




		/// <summary>
		/// Synchronous (blocking) command to send string command to connected device
		/// No response
		/// </summary>
		/// <param name="retry">retry </param>
		/// <returns>
		///  0: if ok
		///  other value if error
		///  -1: error: blocking call already in progress
		/// Upon exit LastErrorMessage and LastErrorCode are updated to report status.
		/// </returns>
		public int SendBlocking(string cmd, bool retry)
		{
            Helpers.LogHelper.CommLogger?.Log("SendBlocking: cmd: " + cmd + " retry: " + retry, LogMessageVerbosity.Detailed);

			// Return abort
			if (_disposing)
				return -2;

			// Return not ready, if someone else is currently in a blocking call
			if (_currentBlockingTask != null)
			{
				// Currently in a blocking call
				LibErrMsg = "Blocking call in progress";
				return -1;
			}

			IOQuery q = new IOQuery(1, cmd, 0);

			IOTask itask = new IOTask(this, q);
			itask.CbWait = false;
			itask.Retry = retry;
			itask.Events = EventsAllowed;
			itask.DelayRead = DelayRead;
			itask.Blocking = true;
			itask.Query.TimeCall = System.DateTime.Now;

			RunBlockingTask(itask);
			return q.Status;
		}




		/// <summary>
		/// Synchronous (blocking) command to send binary command to connected device.  
		/// No response expected.
		/// </summary>
		/// <param name="cmd">Binary data to transmit =Byte array</param>
		/// <param name="count">Number of bytes to include in message</param>
		/// <param name="retry">retry </param>
		/// <returns>
		///   0: if ok
		///  other value if error
		///  -1: error: blocking call already in progress
		///  
		/// Upon exit LastErrorMessage and LastErrorCode are updated to report status.
		/// </returns>
		public int SendBlocking(Byte[] cmd, int count, bool retry)
		{
			string cmdStr = Helpers.LogHelper.CommandToHexBytes(cmd, count);

            Helpers.LogHelper.CommLogger?.Log("SendBlocking: cmd: " + cmdStr + " retry: " + retry, LogMessageVerbosity.Detailed);
			
			if (_disposing)
				return -2;

			if (_currentBlockingTask != null)
			{
				// Currently in a blocking call
				LibErrMsg = "Blocking call in progress";
				return -1;
			}


			IOQuery q = new IOQuery(1, cmd, count, 0);

			IOTask itask = new IOTask(this, q);
			itask.CbWait = false;
			itask.Retry = retry;
			itask.Events = EventsAllowed;
			itask.DelayRead = DelayRead;
			itask.Blocking = true;
			itask.Query.TimeCall = System.DateTime.Now;

			RunBlockingTask(itask);
			return q.Status;
		}




		/// <summary>
		/// Runs a blocking task on the calling thread. The blocking state and the exposed error
		/// values are reset even when the task throws.
		/// </summary>
		private void RunBlockingTask(IOTask itask)
		{
			// Set currentBlockingTask
			Interlocked.Exchange(ref _currentBlockingTask, itask);

			try
			{
				// Clear parent's exposed error values
				LastErrorCode = 0;
				LastErrorMessage = string.Empty;

				// Execute IOTask
				itask.TaskProc();
			}
			finally
			{
				// Reset currentBlockingTask to allow another call
				itask.Blocking = false;

				// Update error values
				LastErrorCode = (uint)itask.Query.ErrorCode;
				LastErrorMessage = itask.Query.ErrorMessage;

				// Mark blocking call complete
				Interlocked.Exchange(ref _currentBlockingTask, null);
			}
		}


		/// <summary>
		/// Convert data in Byte array to string; strips off trailing CrLf, if required
		/// StripCrLf</summary>
		/// <param name="arr"> Input array</param>
		/// <param name="partialResponse"> True if data is a partial response  (EOI not set and/or no termination character) </param>
		/// <returns> 
		/// converted string 
		/// Null if error
		/// </returns>
		public virtual string ByteArrayToString(Byte[] arr, bool partialResponse)
		{
			string res;

			try
			{


				// A null array throws here, and the catch turns that into a null result.
				int offset = arr.Length;

				// Strip off trailing CRLFs
				if (StripCrLf & !partialResponse)
				{
					// At most one LF and then one CR are removed, in that order. So "OK\r\n"
					// becomes "OK", while "OK\n\r" keeps its CR.
					if (offset > 0 && arr[offset - 1] == 10)
						--offset;
					if (offset > 0 && arr[offset - 1] == 13)
						--offset;
				}

				res = Encoding.UTF8.GetString(arr, 0, offset);

			}
			catch
			{
				res = null;
			}

			return res;
		}





		#region Private Functions



		/// <summary>
		/// Current active async Task
		/// </summary>
		protected IOQuery CurrentActiveQuery
		{
			get
			{
				if (_currentActiveTask == null)
					return null;

				return _currentActiveTask.Query;

			}
		}



		/// <summary>
		/// Queues an asynchronous query
		/// </summary>
		/// <returns>0 if successful</returns>
		protected int MakeQueryAsync(string cmd, StringBuilder responseBuffer, IOCallback callback, bool cbWait, bool retry, int tag)
		{
            Helpers.LogHelper.CommLogger?.Log("MakeQueryAsync: cmd: " + cmd + " retry: " + retry + " tag: " + tag, LogMessageVerbosity.Detailed);
			if (_disposing)
				return -2;

			// Port queue length
			if (PendingTasks() >= MaxTasks)
			{
				LibErrMsg = "Async queue full";
				return -1;
			}

			IOQuery q = new IOQuery(2, cmd, tag);
			q.TimeCall = System.DateTime.Now;
			IOTask itask = new IOTask(this, q);
			itask.ResponseBuffer = responseBuffer;
			itask.Callback = callback;
			itask.CbWait = cbWait;
			itask.Retry = retry;
			// Async tasks never pump messages, because they run on the background thread.
			itask.Events = false;
			EnqueueTask(itask);
			return 0;
		}
        /// <summary>
        /// Queues an asynchronous command without response
        /// </summary>
        /// <returns>0 if successful</returns>
		protected int MakeSendAsync(string cmd, IOCallback callback, bool cbWait, bool retry, int tag)
		{
            Helpers.LogHelper.CommLogger?.Log("MakeSendAsync: cmd: " + cmd + " retry: " + retry + " tag: " + tag, LogMessageVerbosity.Detailed);
			if (_disposing)
				return -2;

			// Port queue length
			if (PendingTasks() >= MaxTasks)
			{
				LibErrMsg = "Async queue full";
				return -1;
			}

			IOQuery q = new IOQuery(1, cmd, tag);
			q.TimeCall = System.DateTime.Now;
			IOTask itask = new IOTask(this, q);
			itask.Callback = callback;
			itask.CbWait = cbWait;
			itask.Retry = retry;
			itask.Events = false;
			EnqueueTask(itask);
			return 0;
		}
        /// <summary>
        /// Put task in queue for execution
        /// </summary>
        /// <param name="task"></param>
		private void EnqueueTask(IOTask task)
		{
			lock (_lockQueue)
			{
				// Up to MaxTasks + 1 tasks are accepted here. The null shutdown marker is always
				// accepted.
				if ((Tasks.Count <= MaxTasks) | (task == null))
					Tasks.Enqueue(task);
			}
			QueueEvent.Set();
		}

		private bool DequeueTask()
		{
			lock (_lockQueue)
			{
				if (Tasks.Count > 0)
				{
					// _currentAsyncTask is set under the queue lock, so AbortAllTasks sees the
					// task either in the queue or as the current one.
					_currentAsyncTask = Tasks.Dequeue();
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		private void AsyncThreadProc()
		{
			while (!_disposing)
			{

				if (DequeueTask())
				{
					// task to execute
					if (_currentAsyncTask == null)
						return;

					if (!_disposing)
					{
						_currentAsyncTask.TaskProc();
						Thread.Sleep(1);
					}
				}
				else
				{
					// no tasks
					_currentAsyncTask = null;
					if (!_disposing)
						QueueEvent.WaitOne(200);
				}
			}
		}


		/// <summary>
		/// The readparams call to visa set fields within the class that are
		/// values the user needs to have.  This method will clear those fields
		/// when called.  
		/// </summary>
		internal void ClearParameters()
		{
			Parameters.Clear();
		}

		private readonly Dictionary<string, Object> _parameters = new Dictionary<string,object>();
		internal Dictionary<string, Object> Parameters
		{
			get { return _parameters; }	
		}
		/// <summary>
		/// Last communication error message text
		/// </summary>
		public string LastErrorMessage { get; internal set; }

	    /// <summary>
		/// Last communication error code
		/// </summary>
		public uint LastErrorCode { get; internal set; }

		internal abstract bool ConfigureAttributes(Interfaces.IInterfaceSettings settings);




		/// <summary>
		/// Set event signal to manually break blocking task
		/// </summary>
		protected void WakeUp()
		{
			// The flag is set before the event, so a WaitEvents loop that checks the flag without
			// waiting on the event still sees the wake. The catch covers Set being called after
			// the event has been closed on dispose.
			_notifyFlag = true;
			try
			{
				_notifyEvent.Set();
			}
			catch { }
		}




		#endregion


		/// <summary>
		/// Allow processing of application events while blocking tasks wait
		/// </summary>
		public bool EventsAllowed { get; set; }


		public bool FlushEnable { get; set; }


		/// <summary>
		/// Check whether to strip CrLf from response string. 
		/// </summary>
		public bool StripCrLf { get; set; }

		/// <summary>
		/// Default delay between operations
		/// </summary>
		public int DelayOp { get; set; }
		/// <summary>
		/// Default delay for read operations
		/// </summary>
		public int DelayRead { get; set; }
		/// <summary>
		/// Default delay time between attempts to repeat timeouts
		/// </summary>
		public int DelayRereadOnTimeout { get; set; }
		/// <summary>
		/// Default delay time before retrying after an error
		/// </summary>
		public int DelayRetry { get; set; }
		/// <summary>
		/// Default Max timeout value for Reads; task times out after this time attempting to read all reads before 
		/// EOI flag or end-of-termination character is detected
		/// </summary>
		public int ReadTimeout { get; set; }



		/// <summary>
		/// Enable catching of interface (not async callback) exceptions, or let exceptions break program execution
		/// </summary>
		public bool CatchInterfaceExceptions { get; set; }
		/// <summary>
		/// Enable catching of exceptions during delegate methods (async callbacks)
		/// </summary>
		public bool CatchCallbackExceptions { get; set; }
		/// <summary>
		/// Enable calling of callback functions on retry
		/// </summary>
		public bool CallbackOnRetry { get; set; }


		public Byte MavMask { get; set; } = 0x10;

		/// <summary>
		/// Binds event handler to notify whenever tasks are enqueued
		/// </summary>
		public virtual bool EnableNotify
		{
			get { return false; }
			set
			{
				if (value)
				{
					throw new NotImplementedException("Notify not implemented for interface");
				}

				return;
			}
		}

		protected internal String LibErrMsg;


		protected int InterfaceLockId;



		internal int ConvertTerminatorToInteger(string terminator)
		{
			try
			{
				switch (terminator)
				{
					case @"\r":
						return 13;

					case @"\n":
						return 10;

					// For CR LF, the LF (10) is used as the single terminator character.
					case @"\r\n":
						return 10;

					case "":
						return 0;

					case null:
						return 0;
					default:
						// Other inputs are unescaped first, so escape sequences in the text become
						// real characters. Only the first code point is used, and an empty result
						// or a bad escape gives 0.
						return char.ConvertToUtf32(System.Text.RegularExpressions.Regex.Unescape(terminator), 0);
				}
			}
			catch (Exception ex)
			{
                Helpers.LogHelper.CommLogger?.Log(ex, true);
				return 0;
			}
		}

		#region Static

		static CommunicationPort()
		{
			// Indexes 0 to 100 are valid lock ids.
			_lockBus = new Object[101]; // 0 is no lock
			for (int i = 0; i <= _lockBus.Length - 1; i++)
				_lockBus[i] = new Object();
		}

		#endregion
	}
}
