/*
 * Loads four CSV master files from Resources into typed MasterTables and shares them through a
 * lazily created singleton. The private constructor reads each file into a string grid with
 * ImportDummyMaster and passes it to MasterTable, whose first row names the record properties.
 * DeleteInstance drops the singleton, so the next Instance access reloads every file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// マスターレコードとそのレコードが登録されたマスターテーブルを保持するクラス
/// </summary>
public sealed class MasterDB
{
	// テキストマスターテーブル
	public MasterTable<TextMasterRecord> TextTable{ get; private set; }
	// 猫マスターテーブル
	public MasterTable<CatMasterRecord> CatTable{ get; private set; }
	// 場所マスターテーブル
	public MasterTable<LocationMasterRecord> LocaTable{ get; private set; }
	// 称号マスターテーブル
	public MasterTable<TitleMasterRecord> TitleTable{ get; private set; }

	private MasterDB(){
		// テキスト
		TextTable = new MasterTable<TextMasterRecord> (ImportDummyMaster ("MasterDatas/TextMaster"));
		// 猫
		CatTable = new MasterTable<CatMasterRecord> (ImportDummyMaster ("MasterDatas/NekoMaster"));
		// 場所
		LocaTable = new MasterTable<LocationMasterRecord> (ImportDummyMaster ("MasterDatas/LocationMaster"));
		// 称号
		TitleTable = new MasterTable<TitleMasterRecord> (ImportDummyMaster ("MasterDatas/TitleMaster"));
	}

	private static MasterDB instance = null;
	public static MasterDB Instance
	{
		get
		{
			CreateInstance ();
			return instance;
		}
	}

	public static void CreateInstance()
	{
		if (instance == null) {
			instance = new MasterDB ();
		}
	}
	public static void DeleteInstance()
	{
		instance = null;
	}

	/// <summary>
	/// マスターのImport用
	/// </summary>
	private string[,] ImportDummyMaster(string path)
	{
		int rowNum    = 0;   //テーブルの行数
		int columnNum = -1;  //テーブルの列数

		List<string[]> tableList = new List<string[]>();

		TextAsset csvFile = Resources.Load(path , typeof(TextAsset)) as TextAsset;
		StringReader sr = new StringReader( csvFile.text );

		// Each line is split on every comma with no quoting, so a field cannot itself contain a
		// comma.
		while( sr.Peek() > -1 )
		{
			string  line   = sr.ReadLine();        //カンマ区切りで1行ずつ読込む
			string[]values = line.Split(',');      //読込んだ1行をカンマ毎に文字列配列に格納する

			// The first line fixes the column count, and every later line is asserted to have the
			// same count.
			if( columnNum == -1 )    columnNum = values.Length;
			else PEDebug.Test.Assert( columnNum == values.Length , "マスターレコードの長さが不正です。" );

			tableList.Add(values);
		}

		rowNum = tableList.Count;

		// The header line is included: a header plus 3 data lines of 4 fields gives a 4x4 grid.
		string[,] table = new string[ rowNum , columnNum ];
		for( int row = 0 ; row < rowNum ; row++ ) {
			for( int column = 0 ; column < columnNum ; column++ ) {
				table[ row , column ] = tableList[ row ][ column ];
			}
		}
		PEDebug.Logger.Log (string.Format ("Import MasterData.\n{0}\nrow:{1} column:{2}" , path ,rowNum , columnNum));
		return table;
	}
}
