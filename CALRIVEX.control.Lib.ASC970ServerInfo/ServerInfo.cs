/*
 * Talks to a server over TCP, opening a new connection for each request. Each request is an
 * 8-character type header, an 8-digit hex length and a run of TLV items, and each reply is read
 * back in the same layout. The caller sets the address and port first, then calls
 * getServerInfomation, which also keeps the controller and user ids that getStructureList and
 * getMapImage later send. Text requests go through composeTLV and getRemoteFile and return XML
 * inside a ResultData, while getMapImage streams binary image bytes straight into a file. Request
 * failures come back as negative RETCODE values.
 */
using System;
using System.IO;
using System.Text;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;

namespace CALRIVEX.control.Lib.ASC970ServerInfo
{
    public class ServerInfo
    {
        /// <summary>
        /// Inclusive range for sateliteid when listing maps, cameras or recorders, so 0 and 64 both
        /// pass.
        /// </summary>
        private const Int32 UNITID_MIN = 0;
        private const Int32 UNITID_MAX = 64;
        /// <summary>
        /// Width in characters of every frame header, hex length field and TLV tag, e.g. CL00001S
        /// or P0000000.
        /// </summary>
        private const Int32 TYPESIZE = 8;
        /// <summary>
        /// Chunk size for each read from the network.
        /// </summary>
        private const Int32 RSIZE = 8192;
        /// <summary>
        /// Receive timeout in milliseconds for both request paths; getMapImage also uses it as its
        /// send timeout.
        /// </summary>
        private const Int32 TIMEOUT = 3000;
        private const Int32 SEND_TIMEOUT = 2000;
        /// <summary>
        /// Request headers are this prefix, one digit and S; replies end in R instead, so CL00006S
        /// is answered by CL00006R.
        /// </summary>
        private const String CLMESSAGE = "CL0000";
        private const String CLTAILMESSAGE = "S";
        private const String RESTAILMESSAGE = "R";
        /// <summary>
        /// TLV tags follow the pattern P000000n for item n. Replies carry the result code under
        /// PARAM1, XML under PARAM2 and image bytes under PARAM4.
        /// </summary>
        private const String PARAM1 = "P0000000";
        private const String PARAM2 = "P0000001";
        private const String PARAM3 = "P0000002";
        private const String PARAM4 = "P0000003";


		/// <summary>
		/// These are the values callers pass as listname to getStructureList; they are not the
		/// digits sent on the wire, which are remapped there.
		/// </summary>
		private enum INFOLIST : int
		{
			unit = 0,
			area = 1,
			map = 2,
			monitor = 3,
			camera = 4,
			recorder = 5,
			sequence = 6,
			alarm = 7,
		}
		/// <summary>
		/// These are the allowed sateliteid values when listname is sequence; anything outside 0 to
		/// 2 is a parameter error.
		/// </summary>
		private enum SEQUENCE : int
		{
			tourseq = 0,
			groupseq = 1,
			grouppreset = 2,
		}
		/// <summary>
		/// These values are handed back to callers as Int32 error codes.
		/// </summary>
		private enum RETCODE : int
		{
			success = 0,
			failure = -1,
			paramerr = -2,
			ioerr = -3,
			networkerr = -11,
			servererr = -12,
			mismatcherr = -13,
			formaterr = -14,
			othererr = -15,
		}

		/// <summary>
		/// The connection target and the ids reused by later requests; the ids stay 0 until
		/// getServerInfomation stores them.
		/// </summary>
		private String _serverip;
		private UInt32 _serverport;
		private Int32 _controllerid;
		private Int32 _userid;

		public ServerInfo()
		{
			// メンバ変数を初期化
			_controllerid = _userid = 0;
		}


		/// <summary>
		/// サーバIPアドレスを設定する
		/// </summary>
		/// <param name="ipaddr">サーバのIPアドレス</param>
		/// <returns>
		///  0 : 成功
		/// -2 : パラメータの不正
		/// </returns>
		public Int32 SetIpAddress(String ipaddr)
		{
			// Only null is rejected; the text is not parsed here, so a bad address first shows up
			// as a connection error when a request is made.
			if (ipaddr == null)
			{
				// パラメータ不正
				return (Int32)RETCODE.paramerr;
			}
			_serverip = ipaddr;

			return (Int32)RETCODE.success;
		}

		/// <summary>
		/// サーバポート番号を設定する
		/// </summary>
		/// <param name="portno">サーバのポート番号</param>
		/// <returns> 0 : 常に成功</returns>
		public Int32 setPortNo(UInt32 portno)
		{
			// Any UInt32 is stored; a value above 65535 is only rejected when TcpClient is built,
			// and that surfaces as othererr.
			_serverport = portno;

			return (Int32)RETCODE.success;
		}


		/// <summary>
		/// Unit一覧をサーバから取得する
		/// </summary>
		public ResultData getServerInfomation(Int32 controllerid, Int32 userid, Int32 unitid)
		{
			// 送信電文
			String message = CLMESSAGE + ((Int32)INFOLIST.unit).ToString() + CLTAILMESSAGE;
			// 応答電文
			String resmessage = CLMESSAGE + ((Int32)INFOLIST.unit).ToString() + RESTAILMESSAGE;

			// The controller and user ids become TLV items P0000000 and P0000001 after the header
			// CL00000S and the hex length.
			message = composeTLV(message, controllerid, userid);
			// The ids are stored before the request is sent, so they are kept even when it fails;
			// getStructureList and getMapImage send these stored values.
			_controllerid = controllerid;
			_userid = userid;

			// 結果を集計して返す
			ResultData rdata = new ResultData();
			String resStr = null;
			// The reply must start with CL00000R; getRemoteFile derives that from the first seven
			// characters of the third argument.
			RETCODE result = getRemoteFile(ref resStr, message, CLMESSAGE + ((Int32)INFOLIST.unit).ToString() + CLTAILMESSAGE, resmessage);
			
			// XmlData is left null on any error, while ErrorCode always carries the outcome, which
			// is 0 on success.
			if (result == RETCODE.success)
			{
				rdata.XmlData = resStr;
			}
			rdata.ErrorCode = (Int32)result;
			return rdata;
		}

		/// <summary>
		/// Unit情報リストの取得要求
		/// </summary>
		public ResultData getUnitStructureList(Int32 userid, Int32 password)
		{
			ResultData rdata = new ResultData();

			// This fixed header is outside the CL family; userid and password go out as items
			// P0000000 and P0000001, and the reply must start with RM00001R.
			String message = "RM00001S";
			String resmessage = "RM00001R";

			message = composeTLV(message, userid, password);

			String resStr = null;
			RETCODE result = getRemoteFile(ref resStr, message, "RM00001S", resmessage);

			if (result == RETCODE.success)
			{
				rdata.XmlData = resStr;
			}
			rdata.ErrorCode = (Int32)result;
			return rdata;
		}


		/// <summary>
		/// Unit情報リストの取得要求
		/// </summary>
		public ResultData getStructureList(Int32 listname, Int32 sateliteid)
		{
			ResultData rdata = new ResultData();
			String message = null;


			Int32 mapListName;
			// サーバの仕様を差異吸収するため
			if (listname < (Int32)INFOLIST.monitor)
			{
				mapListName = listname + 1;
			}
			else
			{
				mapListName = listname + 2;
			}

			// 送信電文
			message = CLMESSAGE + mapListName.ToString() + CLTAILMESSAGE;
			// 応答電文
			String resmessage = CLMESSAGE + mapListName.ToString() + RESTAILMESSAGE;


			String searchMessage = null;
			// Unit, area, monitor and alarm send only the stored ids. Map, camera, recorder and
			// sequence add sateliteid as P0000002 after a range check. Any other listname,
			// including negatives, returns paramerr without connecting.
			switch (listname)
			{
				case (Int32)INFOLIST.unit:
				case (Int32)INFOLIST.area:
				case (Int32)INFOLIST.monitor:
				case (Int32)INFOLIST.alarm:
					searchMessage = composeTLV(message, _controllerid, _userid);
					break;
				case (Int32)INFOLIST.map:
				case (Int32)INFOLIST.camera:
				case (Int32)INFOLIST.recorder:
					if ((sateliteid < UNITID_MIN) || (UNITID_MAX < sateliteid))
					{
						rdata.ErrorCode = (Int32)RETCODE.paramerr;
						return rdata;
					}
					searchMessage = composeTLV(message, _controllerid, _userid, sateliteid);
					break;
				case (Int32)INFOLIST.sequence:
					if ((sateliteid < (Int32)SEQUENCE.tourseq) || ((Int32)SEQUENCE.grouppreset < sateliteid))
					{
						rdata.ErrorCode = (Int32)RETCODE.paramerr;
						return rdata;
					}
					searchMessage = composeTLV(message, _controllerid, _userid, sateliteid);
					break;
				default:
					rdata.ErrorCode = (Int32)RETCODE.paramerr;
					return rdata;
			}
			message = searchMessage;

			// 結果を集計して返す
			String resStr = null;
			RETCODE result = getRemoteFile(ref resStr, message, CLMESSAGE + mapListName.ToString() + CLTAILMESSAGE, resmessage);

			if (result == RETCODE.success)
			{
				rdata.XmlData = resStr;
			}
			rdata.ErrorCode = (Int32)result;
			return rdata;
		}


		/// <summary>
		/// Requests the map image for unitid and writes the raw image bytes to filename, returning
		/// a RETCODE value. The request is CL00004S carrying the stored ids and unitid as P0000002.
		/// </summary>
		public Int32 getMapImage(Int32 unitid, String filename)
		{
			// リソースファイル取得の場合には無手順
			// メッセージ編集
			String inMessage = CLMESSAGE + "4" + CLTAILMESSAGE;
			String sendMessage = composeTLV(inMessage, _controllerid, _userid, unitid);

			TcpClient tcpClient = null;
			StreamWriter sw = null;

			Int32 ret = (Int32)RETCODE.success; 

			// 応答確認データ
			String resMessage = inMessage.Substring(0, TYPESIZE - 1);
			resMessage = resMessage + RESTAILMESSAGE;

			try
			{
				tcpClient = new TcpClient(_serverip, (Int32)_serverport);
				NetworkStream ns = tcpClient.GetStream();

				// UTF8Encoding(false) keeps the writer from emitting a byte order mark, so the
				// frame starts exactly with the header.
				UTF8Encoding enc = new UTF8Encoding(false);
				sw = new StreamWriter(ns,enc);
				tcpClient.ReceiveTimeout = TIMEOUT;
				tcpClient.SendTimeout = TIMEOUT;
				sw.Write(sendMessage);
				sw.Flush();

				// 受信した情報をバッファから読み出します。
				byte[] buffer;
				Int32 resCodeInt = 0;
				//ファイル受信
				try
				{
					// The socket is read byte-exactly through readBytes, so no reader buffers
					// ahead into the image payload or decodes it as text.
					buffer = readBytes(ns, TYPESIZE);
					String resHeader = System.Text.Encoding.UTF8.GetString(buffer);
					if (!resHeader.Equals(resMessage))
					{
						//サーバ異常：応答メッセージの不一致
						ret = (Int32)RETCODE.mismatcherr;
					}
					else
					{
						buffer = readBytes(ns, TYPESIZE);   //受信電文長
						String Length = System.Text.Encoding.UTF8.GetString(buffer);
						// Each length field is 8 hex digits, so 0000001A is 26. A non-hex field
						// throws FormatException, which the outer handler turns into othererr.
						Int32 recLength = System.Convert.ToInt32(Length, 16);

						buffer = readBytes(ns, TYPESIZE);   //パラメータ
						String paramName = System.Text.Encoding.UTF8.GetString(buffer);

						String paramValue = null;
						//異常コード取得
						if (paramName.Equals(PARAM1))
						{
							buffer = readBytes(ns, TYPESIZE);   //取得コード長
							paramValue = System.Text.Encoding.UTF8.GetString(buffer);  //取得コード
							Int32 dataLength = System.Convert.ToInt32(paramValue, 16);

							Byte[] recBuf = readBytes(ns, dataLength);
							paramValue = System.Text.Encoding.UTF8.GetString(recBuf);
							resCodeInt = System.Convert.ToInt32(paramValue, 16);
						}
						else
						{
							//サーバ異常：応答電文取得異常
							sw.Close();
							ns.Close();
							tcpClient.Close();
							return ((Int32)RETCODE.formaterr);
						}

						if (resCodeInt == 1)
						{
							//通信は成功したが、サーバにて処理失敗
							//取得コードか１のとき、処理失敗とする。
							sw.Close();
							ns.Close();
							tcpClient.Close();
							return ((Int32)RETCODE.servererr);      //サーバ処理失敗（主に通信異常）
						}
						//画像データの取得
						buffer = readBytes(ns, TYPESIZE);   //パラメータ
						paramName = System.Text.Encoding.UTF8.GetString(buffer);

						//画像データ取得
						if (paramName.Equals(PARAM4))
						{
							buffer = readBytes(ns, TYPESIZE);   //取得コード長
							paramValue = System.Text.Encoding.UTF8.GetString(buffer);
							Int32 dataLength = System.Convert.ToInt32(paramValue, 16);
							Int32 totalSize = 0;
							Byte[] buf = new Byte[RSIZE];
							Int32 size = 0;

							// FileMode.Create replaces any existing file of that name.
							using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
							{
								// Copies the image in chunks of at most 8192 bytes until exactly
								// dataLength bytes are written. A stream that ends early throws
								// EndOfStreamException, which the IOException handler maps to
								// ioerr because it has no inner exception.
								while (totalSize < dataLength)
								{
									size = ns.Read(buf, 0, Math.Min(RSIZE, dataLength - totalSize));
									if (size <= 0)
									{
										throw new EndOfStreamException();
									}
									// A write failure returns ioerr at once, closing the file and
									// connection here because this path skips the cleanup at the
									// end.
									try
									{
										fs.Write(buf, 0, size);
									}
									catch (Exception)
									{

										//ファイルＩＯ異常
										fs.Close();
										sw.Close();
										ns.Close();
										tcpClient.Close();
										return ((Int32)RETCODE.ioerr);
									}
									totalSize = totalSize + size;
								}
							}

						}
						else
						{
							//サーバ異常：応答電文取得異常
							sw.Close();
							ns.Close();
							tcpClient.Close();
							return ((Int32)RETCODE.formaterr);
						}
					}
				}
				catch (System.Net.Sockets.SocketException)
				{
					//サーバ異常：無通信放置
					ret = (Int32)RETCODE.networkerr;
				}
				catch (System.IO.IOException e)
				{
					//通信異常
					if (e.InnerException == null)
					{
						// IOExceptions that wrap a SocketException, such as a receive timeout,
						// count as network errors; others, including an early end of stream, count
						// as I/O errors.
						ret = (Int32)RETCODE.ioerr;
					}
					else if (e.InnerException.GetType() == typeof(SocketException))
					{
						ret = (Int32)RETCODE.networkerr;
					}
					else
					{
						ret = (Int32)RETCODE.ioerr;
					}					
				}
			}
			catch (System.Net.Sockets.SocketException)
			{
			    // Raised when the connection cannot be made, for example when the server is
			    // unreachable.
			    ret = (Int32)RETCODE.networkerr;
			}
			catch (Exception)
			{
			    // Anything else, including malformed hex fields or a bad port, becomes othererr.
			    ret = (Int32)RETCODE.othererr;
			}

			// The normal and caught-exception paths end here; closing the writer also closes the
			// network stream under it.
			if (sw != null)
			{
				sw.Close();
			}
			if (tcpClient != null)
			{
				tcpClient.Close();
			}
			return ret;
		}


		/// <summary>
		/// Reports this assembly's product version and the last write time of its file as key=value
		/// lines, each ending in CRLF, with a four-digit year and zero-padded two-digit fields. Any
		/// exception yields null.
		/// </summary>
		public String getInfo()
		{
			String ret = null;

			try
			{
				// バージョン情報、ビルド情報、サーバ保存時間
				FileVersionInfo fi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
				DateTime dt = System.IO.File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location);

				ret = "Version=" + fi.ProductVersion  // バージョン
						+ "\r\nYYYY=" + String.Format("{0,0:D4}", dt.Year)
						+ "\r\nMM=" + String.Format("{0,0:D2}", dt.Month)
						+ "\r\nDD=" + String.Format("{0,0:D2}", dt.Day)
						+ "\r\nhh=" + String.Format("{0,0:D2}", dt.Hour)
						+ "\r\nmm=" + String.Format("{0,0:D2}", dt.Minute)
						+ "\r\nss=" + String.Format("{0,0:D2}", dt.Second) + "\r\n";
			}
			catch (Exception)
			{
				ret = null;
			}

			return ret;
		}



		/*---------------------------------------------------------*/
		//送信電文作成
		//まずTLVで送信電文を作る。
		// 順番はＩＦ仕様書の通りでお願いします。
		// T（型）、L（長さ）、V（要素）、T、L、Vで一つの要素を指定する。
		// 例：　と　「P0000000　００００００００１　０」　のように入れてください
		//送信電文内の電文長Lは、TLVの電文長を入れてください
		/*---------------------------------------------------------*/
		private String composeTLV(String type, params Int32[] data)
		{
			// Builds the header, then the 8-hex-digit length of all items, then the items. Item i
			// is the tag P000000i, the 8-hex-digit length of the value's decimal text, and that
			// text, so the tag stays eight characters for indexes 0 to 9. Example: CL00000S with 5
			// and 12 gives P0000000000000015 and P00000001000000212, 35 characters in all, so the
			// length field is 00000023. A minus sign counts in the length.
			String message = type;
			String bucket = null;

			for (Int32 i = 0; i < data.Length; i++)
			{
				//型指定
				bucket = bucket + "P000000";
				bucket += i.ToString();

				//データ部長
				String tmp = data[i].ToString();
				bucket = bucket + String.Format("{0, 0:X8}", tmp.Length);

				//要素
				bucket = bucket + tmp;
			}
			//送信電文全体の長さ
			message = message + String.Format("{0, 0:X8}", bucket.Length);
			message = message + bucket;

			return message;
		}

		/*---------------------------------------------------------*/
		//送信電文作成
		//まずTLVで送信電文を作る。
		// 順番はＩＦ仕様書の通りでお願いします。
		// T（型）、L（長さ）、V（要素）、T、L、Vで一つの要素を指定する。
		// 例：　と　「P0000000　００００００００１　０」　のように入れてください
		//送信電文内の電文長Lは、TLVの電文長を入れてください
		/*---------------------------------------------------------*/
		private String composeTLV2(String type, params Int32[] data)
		{
			// Same layout as composeTLV, but tags count from 1, so the first value goes out as
			// P0000001.
			String message = type;
			String bucket = null;

			for (Int32 i = 0; i < data.Length; i++)
			{
				Int32 j = i + 1;
				//型指定
				bucket = bucket + "P000000";
				bucket += j.ToString();

				//データ部長
				String tmp = data[i].ToString();
				bucket = bucket + String.Format("{0, 0:X8}", tmp.Length);

				//要素
				bucket = bucket + tmp;
			}
			//送信電文全体の長さ
			message = message + String.Format("{0, 0:X8}", bucket.Length);
			message = message + bucket;

			return message;
		}

		/*---------------------------------------*/
		/* 指定長のデータを受信する。  */
		/*---------------------------------------*/
		private static Byte[] readBytes(NetworkStream ns, Int32 length)
		{
			// Returns exactly length bytes, reading as many times as needed because one Read may
			// return fewer. A length of zero gives an empty array, and a stream that ends early
			// throws EndOfStreamException.
			using (MemoryStream ms = new MemoryStream())
			{
				Byte[] chunk = new Byte[RSIZE];
				Int32 total = 0;
				while (total < length)
				{
					Int32 size = ns.Read(chunk, 0, Math.Min(RSIZE, length - total));
					if (size <= 0)
					{
						throw new EndOfStreamException();
					}
					ms.Write(chunk, 0, size);
					total += size;
				}
				return ms.ToArray();
			}
		}

		/*---------------------------------------*/
		/* 送信後受信を行う。こちらは電文構成に複数組ある場合。  */
		/*---------------------------------------*/
		private RETCODE getRemoteFile(ref String resStr, String message, String clmessage, String resmessage)
		{
			// Sends one message on a new connection and parses the reply: an 8-character header,
			// an 8-hex-digit body length, then a body holding P0000000 with the result code and
			// P0000001 with the text returned in resStr.
			TcpClient tcpClient = null;
			StreamReader sr = null;
			StreamWriter sw = null;

			// 応答確認データ
			String resMessage = clmessage.Substring(0, TYPESIZE - 1);
			resMessage = resMessage + RESTAILMESSAGE;

			RETCODE ret = RETCODE.success;
			
			try
			{
				// IPアドレス、ポート番号で指定したサーバに接続する。
				tcpClient = new TcpClient(_serverip, (Int32)_serverport);

				// 通信用のストリームを取得する。
				NetworkStream ns = tcpClient.GetStream();

				// The reader decodes UTF-8, so the lengths below count characters, not bytes.
				sr = new StreamReader(ns, System.Text.Encoding.UTF8);
				UTF8Encoding enc = new UTF8Encoding(false);
				sw = new StreamWriter(ns,enc);

				// 受信のタイム・アウト時間を３秒、送信を２秒に設定
				tcpClient.ReceiveTimeout = TIMEOUT;
				tcpClient.SendTimeout = SEND_TIMEOUT;

				sw.Write(message);
				sw.Flush();


				// 受信した情報をバッファから読み出します。
				char[] buffer = new char[TYPESIZE];
				Int32 resCodeInt = 0;
				//情報受信
				try
				{
					// ReadBlock fills all eight characters unless the stream ends first.
					sr.ReadBlock(buffer, 0, TYPESIZE);
					String resHeader = new String(buffer);
					if (!resHeader.Equals(resMessage))
					{
						//サーバ異常：応答メッセージの不一致
						resStr = null;
						ret = RETCODE.mismatcherr;
					}
					else
					{
						sr.ReadBlock(buffer, 0, TYPESIZE);   //受信電文長
						String Length = new String(buffer);
						Int32 recLength = System.Convert.ToInt32(Length, 16);
						StringBuilder recBuilder = new StringBuilder();
						char[] recBuf = new char[RSIZE];

						Int32 size = 0, totalSize = 0;
						// Reads exactly recLength characters of body; if the stream ends first, it
						// throws EndOfStreamException, which is reported as networkerr.
						while (totalSize < recLength)
						{
							size = sr.Read(recBuf, 0, Math.Min(RSIZE, recLength - totalSize));
							if (size <= 0)
							{
								throw new EndOfStreamException();
							}
							recBuilder.Append(recBuf, 0, size);
							totalSize += size;
						}
						String tlvMessage = recBuilder.ToString();

						Int32 tmplength = 0;
						if (tlvMessage.Substring(0, TYPESIZE).Equals(PARAM1))
						{
							//処理コードの読み出し
							tmplength = System.Convert.ToInt32((tlvMessage.Substring(TYPESIZE, TYPESIZE)), 16);
							// The offsets follow from the fixed 8-character fields: the code
							// starts at 16 and the next tag at 16 + tmplength. Example: the body
							// P0000000000000010P00000010000000A followed by ten characters gives
							// code 0, the tag at 17, the length at 25 and the data at 33. A code
							// of 1 means servererr.
							resCodeInt = System.Convert.ToInt32((tlvMessage.Substring(TYPESIZE * 2, tmplength)), 16);
							if (resCodeInt == 1)
							{
								//処理失敗
								resStr = null;
								ret = RETCODE.servererr;
							}
						}
						else
						{
							//サーバ異常：応答電文取得異常
							resStr = null;
							ret = RETCODE.formaterr;
						}

						// This check runs even after formaterr, and when the P0000000 tag was
						// missing tmplength is still 0. A P0000001 tag found here then overwrites
						// resStr, but ret keeps the earlier error code.
						if (tlvMessage.Substring(TYPESIZE * 2 + tmplength, TYPESIZE).Equals(PARAM2))
						{
							//応答データの読み出し
							Int32 dataLength = System.Convert.ToInt32((tlvMessage.Substring(TYPESIZE * 3 + tmplength, TYPESIZE)), 16);
							// resStr takes exactly dataLength characters. A body too short for
							// these offsets throws ArgumentOutOfRangeException, which becomes
							// othererr.
							resStr = tlvMessage.Substring((TYPESIZE * 4 + tmplength), dataLength);
						}
						else
						{
							//サーバ異常：応答電文取得異常
							resStr = null;
							ret = RETCODE.formaterr;
						}
					}
				}
				catch (System.Net.Sockets.SocketException)
				{
					//サーバ異常：無通信放置
					resStr = null;
					ret = RETCODE.networkerr;
				}
				catch (System.IO.IOException)
				{
					//通信異常
					resStr = null;
					// Timeouts and an early end of stream both arrive here as IOException and are
					// reported as networkerr, whereas getMapImage separates out ioerr.
					ret = RETCODE.networkerr;
				}

			}
			catch (System.Net.Sockets.SocketException)
			{
				resStr = null;
				ret = RETCODE.networkerr;
			}
			catch (Exception)
			{
				resStr = null;
				ret = RETCODE.othererr;
			}

			// The reader, writer and client are closed in that order on every path, since this
			// method has no early return.
			if (sr != null)
			{
				sr.Close();
			}
			if (sw != null)
			{
				sw.Close();
			}
			if (tcpClient != null)
			{
				tcpClient.Close();
			}

			return ret;
		}
    }
}
