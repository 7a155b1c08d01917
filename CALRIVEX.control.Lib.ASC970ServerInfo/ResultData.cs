/*
 * Holds the outcome of one text request: an error code that starts at -1 and an XML string that
 * starts as null until a caller assigns them.
 */
using System;

namespace CALRIVEX.control.Lib.ASC970ServerInfo
{
	public class ResultData
	{
		public ResultData()
		{
			_errcode = -1;
			_xmlData = null;
		}

		private Int32 _errcode;
		private String _xmlData;

		/// <summary>
		///  エラーコードを設定、取得する
		/// </summary>
		public Int32 ErrorCode
		{
			get { return _errcode; }
			set { this._errcode = value; }
		}
		/// <summary>
		///  XMLデータを設定、取得する
		/// </summary>
		public String XmlData
		{
			get { return _xmlData; }
			set { _xmlData = value; }
		}
	}
}
