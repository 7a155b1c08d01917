/*
 * Holds the outcome of a map image request as an error code, a Bitmap, the image data size and its
 * image format, each settable and readable through a property.
 */
using System;
using System.Drawing;

namespace CALRIVEX.control.Lib.ASC970ServerInfo
{
	public class ResultMap
	{
		public ResultMap()
		{
			// The defaults mark an empty result: error -1, no bitmap, size 0 and format OTHERS.
			_errcode = -1;
			_mapData = null;
			_mapDataSize = 0;
			_mapDataFormat = ImgDataFormat.OTHERS;
		}


		public enum ImgDataFormat
		{
			BMP,
			JPEG,
			PNG,
			/// <summary>
			/// OTHERS has the explicit value 99, while BMP, JPEG and PNG take 0, 1 and 2 in order.
			/// </summary>
			OTHERS = 99
		}
		private Int32 _errcode;
		private Bitmap _mapData;
		private Int32 _mapDataSize;
		private ImgDataFormat _mapDataFormat;

		/// <summary>
		///  エラーコードを設定、取得する
		/// </summary>
		public Int32 ErrorCode
		{
			get { return _errcode; }
			set { this._errcode = value; }
		}
		/// <summary>
		///  地図画像情報をBitMapで設定、取得する
		/// </summary>
		public Bitmap MapData
		{
			get { return _mapData; }
			set { _mapData = value; }
		}
		/// <summary>
		///  地図画像のデータサイズを設定、取得する
		/// </summary>
		public Int32 MapDataSize
		{
			get { return _mapDataSize; }
			set { _mapDataSize = value; }
		}
		/// <summary>
		///  地図画像のデータ形式を設定、取得する
		/// </summary>
		public ImgDataFormat MapDataFormat
		{
			get { return _mapDataFormat; }
			set { _mapDataFormat = value; }
		}
	}
}
