/*
 * Holds an array of master records of one type and looks them up by Id or by predicate. The grid
 * constructor treats row 0 as property names and each further row as one record. It creates each
 * record with Activator and sets each named property by reflection through Parse, which converts
 * the cell text to the property's type. FindByPrimaryKey uses a binary search, so it relies on
 * records being in ascending Id order. FindFirst and Find scan linearly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// マスターテーブル
/// </summary>
public class MasterTable<RecordClass> where RecordClass : MasterRecord
{
	// マスターレコード配列
	private RecordClass[] records;
	// コンストラクタ
	public MasterTable( RecordClass[] records )
	{
		// Copies the caller's array so that later changes to it do not alter this table.
		this.records = new RecordClass[ records.Length ];
		records.CopyTo( this.records , 0 );
	}

	// 表からマスターレコードを生成するためのコンストラクタ
	public MasterTable( string[,] table )
	{
		Type recordClassType = typeof(RecordClass);

		// Row 0 is the header, so a grid of N rows yields N-1 records.
		records = new RecordClass[ table.GetLength(0) -1 ];
		for( int row = 1 ; row < table.GetLength(0) ; row++ ) {
			// Needs a public parameterless constructor on the record type.
			RecordClass record = Activator.CreateInstance( recordClassType ) as RecordClass;

			// メンバ変数に表の内容をパースする
			for( int column = 0 ; column < table.GetLength(1) ; column++ ) {

				// フィールドの名前を取得
				string fieldName = table[ 0 , column ];

				// フィールドの値を文字列で取得
				string valueStr = table[ row , column ];

				// クラスからフィールドを取得
				const System.Reflection.BindingFlags bindingFlags =
					System.Reflection.BindingFlags.IgnoreCase   |
					System.Reflection.BindingFlags.Public       |
					System.Reflection.BindingFlags.Instance     |
					System.Reflection.BindingFlags.NonPublic    |
					System.Reflection.BindingFlags.FlattenHierarchy;
				// IgnoreCase lets a header such as id match the Id property.
				System.Reflection.PropertyInfo propertyInfo = recordClassType.GetProperty( fieldName , bindingFlags );
				// 基底クラスのprivate setterは宣言クラスから取り直さないと書き込めない
				if (propertyInfo != null) propertyInfo = propertyInfo.DeclaringType.GetProperty( propertyInfo.Name , bindingFlags );

				if (propertyInfo != null) {
					// 文字列からフィールドの型に合わせてパースして値をセット
					Parse (propertyInfo, record, valueStr);
				} else {
					// An unknown header is only logged; that cell is skipped and the record is
					// still stored.
					PEDebug.Logger.LogError ("「{0}」にフィールド名「{1}」が存在しません。",recordClassType.FullName,fieldName);
				}
			}

			records[row - 1] = record;
		}
	}

    /// <summary>
    /// 引数で指定された主キー値と一致するレコードを検索します。
    /// ※((x == null) && (y == null)なら0を返しています。)
    /// </summary>
	/// <param name="key">主キー値</param>
    /// <returns>レコード</returns>
    public RecordClass FindByPrimaryKey(int key)
    {
        // Array.BinarySearch is given null as the value, so the key is captured by the lambda
        // instead, and whichever argument is the non-null record is compared with it. For Ids 1,
        // 3, 5 and key 3, the middle record gives 3 - 3 = 0 and index 1 is returned; key 4 gives a
        // negative index and the method returns null.
        Comparer comparer = new Comparer(
            (RecordClass x, RecordClass y) =>
            {
	            if( x != null ) {
	                return x.Id - key;
	            }
	            else if(y != null) {
	                return key - y.Id;
	            }
                return 0;
			}
		);
		int index = Array.BinarySearch<RecordClass>(records, null, comparer);
		return (0 <= index) ? records[index] : null;
	}


	/// <summary>
	/// デリゲートによって指定された検索方法でマッチする最初のレコードを探します。
	/// それ以上の検索要素は行いません。存在しない場合は、nullを返します。
	/// </summary>
	/// <param name="judgeFunction">検索方法を記述したデリゲート</param>
    /// <returns>マッチしたレコード。存在しない場合はnull</returns>
    public RecordClass FindFirst( JudgeDelegate judgeFunction )
    {
		// Returns the first match in array order, or null when none matches, including on an empty
		// table.
		PEDebug.Test.Assert( judgeFunction != null , "判定デリゲートにnullが渡されています。" );

        for (uint i = 0; i < records.Length; ++i) {
	        RecordClass record = records[i];
			if (judgeFunction(record)) {
                return records[i];
            }
        }
        return null;
    }

	/// <summary>
	/// デリゲートによって指定された検索方法でマッチするすべてのレコードを検索します。
	/// 方法の検索を終了する方法はありません。
	/// </summary>
	/// <param name="judgeFunction">検索方法を記述したデリゲート</param>
    /// <returns>マッチしたレコード配列</returns>
    public List<RecordClass> Find( JudgeDelegate judgeFunction )
    {
		PEDebug.Test.Assert( judgeFunction != null , "判定デリゲートにnullが渡されています。" );

        // When nothing matches, an empty list comes back, never null.
        List<RecordClass> matchRecords = new List<RecordClass>();

        for (uint i = 0; i < records.Length; ++i) {
	        RecordClass record = records[i];
			if (judgeFunction(record)) {
                matchRecords.Add(record);
            }
        }
        return matchRecords;
    }


	///////////////////////////////
	// テキストマスターからレコードを作成する
	///////////////////////////////

	private static void Parse( System.Reflection.PropertyInfo propertyInfo , RecordClass record , string valueStr )
	{
		Type PropertyType = propertyInfo.PropertyType;
		if (PropertyType == typeof(string)) {
			propertyInfo.SetValue (record, valueStr, null);
		} else if (PropertyType == typeof(int)) {
			propertyInfo.SetValue (record, int.Parse (valueStr), null);
		} else if (PropertyType == typeof(uint)) {
			propertyInfo.SetValue (record, uint.Parse (valueStr), null);
		} else if (PropertyType == typeof(long)) {
			propertyInfo.SetValue (record, long.Parse (valueStr), null);
		} else if (PropertyType == typeof(float)) {
			propertyInfo.SetValue (record, float.Parse (valueStr), null);
		} else if (PropertyType == typeof(double)) {
			propertyInfo.SetValue (record, double.Parse (valueStr), null);
		} else if (PropertyType == typeof(byte)) {
			propertyInfo.SetValue (record, byte.Parse (valueStr), null);
		} else if (PropertyType == typeof(short)) {
			propertyInfo.SetValue (record, short.Parse (valueStr), null);
		} else if (PropertyType == typeof(ushort)) {
			propertyInfo.SetValue (record, ushort.Parse (valueStr), null);
		} else if (PropertyType == typeof(ulong)) {
			propertyInfo.SetValue (record, ulong.Parse (valueStr), null);
		} else if (PropertyType == typeof(decimal)) {
			propertyInfo.SetValue (record, decimal.Parse (valueStr), null);
		} else if (PropertyType == typeof(int[])) {
			// int[] cells are slash-separated, so 3/5/8 becomes {3, 5, 8}; any non-numeric piece
			// makes int.Parse throw.
			string[] strArray = valueStr.Split('/');
			int[] intArray = Array.ConvertAll<string,int>(strArray,int.Parse);
			propertyInfo.SetValue (record, intArray, null);
		} else {
			// Unsupported property types are only logged, which leaves the property at its default
			// value.
			PEDebug.Logger.Log ("マスターデータレコードにパースできない型が使われている。");
		}
	}

	// 検索するのに使われる判定デリゲート
	public delegate bool JudgeDelegate( RecordClass record );

	// 関連判定に利用する比較クラス
	private class Comparer : IComparer<RecordClass>
	{
		/// <summary>
		/// Adapts a lambda to IComparer so that FindByPrimaryKey can pass in a comparison that
		/// captures the key.
		/// </summary>
		public delegate int ComparerDelegate( RecordClass x , RecordClass y );
		private ComparerDelegate ComparerFunction;
		public Comparer( ComparerDelegate comparerFunction )
		{
			ComparerFunction = comparerFunction;
		}
		public int Compare(RecordClass x, RecordClass y)
		{
			return ComparerFunction( x , y );
		}
	}
}
