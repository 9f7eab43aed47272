/*
 * Parses line-based text into named parameters and typed tables, and pushes table cells into UI
 * objects. The text comes from a URL, a loader file, a template resource or a string; each loader
 * logs an error and returns empty Data on bad input. The nested Interpreter walks the lines with a
 * cursor. Data's constructor asks it whether each line is a table header or a parameter, and a
 * Table consumes lines up to a closing '};'. Each Row turns comma-separated values into Cells by
 * column type, and Row.Set searches a GameObject tree for objects named after each cell to write
 * label text, textures, sprite names or URL commands.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

public class Data
{
	/// <summary>
	/// Parameters are kept in source order; names are not checked for duplicates.
	/// </summary>
	private List<IParameter> mParameters = new List<IParameter>();
	private List<Table> mTables = new List<Table>();
	
	public Data()
	{
	}
	
	/// <summary>
	/// An empty source yields no lines, so Current is empty, neither test matches and MoveNext ends
	/// the loop at once. A null source throws when the interpreter splits it.
	/// </summary>
	public Data(string source)
	{
		Interpreter interpreter = new Interpreter(source);
		do
		{
			// A table line is checked first; a line holding both "table" and "=;" is a parameter.
			// AsTable moves the interpreter to the table's closing line, and MoveNext then steps
			// past it.
			if (interpreter.IsTable()) {
				mTables.Add(interpreter.AsTable());
			}
			else if (interpreter.IsParameter()) {
				mParameters.Add(interpreter.AsParameter());
			}
		} while (interpreter.MoveNext());
	}
	
	//----------------------------------
	// Properties.
	//----------------------------------
	
	// Parameters.
	//
	public IEnumerable<IParameter> Parameters
	{
		get { return mParameters; }
	}
	
	// Tables.
	//
	public IEnumerable<Table> Tables
	{
		get { return mTables; }
	}
	
	//------------------------------------
	// Static functions.
	//------------------------------------
	
	// GetFromUrl.
	//
	public static Data GetFromUrl(string url)
	{
		if (string.IsNullOrEmpty(url)) {
			Debug.LogError("Data - not possible to create Data because url is empty!");
			return new Data();
		}
		
		WWW download = new WWW(url);
		// The download is waited for; a failed one logs an error and returns empty Data.
		while (!download.isDone) {
		}
		// A null or empty error string marks success; only then is the downloaded text parsed.
		if (string.IsNullOrEmpty(download.error)) {
			return new Data(download.text);
		}
		else {
			Debug.LogError(string.Format("Data - not possible to download Data web page by the following url: '{0}'.", url));
			return new Data();
		}
	}
	
	// GetFromFile.
	//
	public static Data GetFromFile(string file)
	{
		if (string.IsNullOrEmpty(file)) {
			Debug.LogError("Data - not possible to create Data because resource file name is not specified!");
			return new Data();
		}
	
		// Only the extension after the last dot is dropped for the loader, so "texts.txt" loads
		// "texts" and "a.b.txt" loads "a.b".
		TextAsset asset = (file.Contains(".")) ? UTLoader.Load<TextAsset>(file.Substring(0, file.LastIndexOf('.'))) :  UTLoader.Load<TextAsset>(file); 
		if (asset != null) {
			return new Data(asset.text);
		}
		else {
			Debug.LogError(string.Format("Data - not possible to load TextAsset by the following file name: '{0}'", file));
			return new Data();
		}
	}
	
	// GetFromResource.
	//
	public static Data GetFromResource(string name)
	{
		if (string.IsNullOrEmpty(name)) {
			Debug.LogError("Data - not possible to create Data because resource name is not specified!");
			return new Data();
		}
		
		TemplateResource resource = TemplateResource.FindResource(name);
		if (resource != null) {
			return new Data(resource.AsText.text);
		}
		else {
			Debug.LogError(string.Format("Data - not possible to find resource by the following name: '{0}'", name));
			return new Data();
		}
	}
	
	// GetFromString.
	//
	public static Data GetFromString(string source)
	{
		// Unlike the constructor, an empty source here logs an error, though both paths end in
		// empty Data.
		if (string.IsNullOrEmpty(source)) {
			Debug.LogError("Data - not possible to create Data because source string is empty!");
			return new Data();
		}
		
		return new Data(source);
	}

	//----------------------------------
	// Interpreter.
	//----------------------------------
	
	public class Interpreter
	{
		/// <summary>
		/// This is the cursor into mLines. MoveNext and MovePrev keep it within 0 to Count-1, and
		/// it stays 0 when there are no lines.
		/// </summary>
		private int mIndex;
		private List<string> mLines = new List<string>();
		
		public Interpreter(string source)
		{
			// Splitting on '\n' alone leaves any '\r' at the end of each line. Fully empty lines
			// are dropped, so indices count only non-empty lines, but a line holding just '\r'
			// stays.
			mLines.AddRange(source.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
			Reset();
		}
		
		//--------------------------
		// Properties.
		//--------------------------
		
		// Lines.
		//
		public IEnumerable<string> Lines
		{
			get { return mLines; }
		}
		
		// Next.
		//
		public string Next
		{
			// Like Current and Prev, a read past either end gives an empty string rather than
			// throwing.
			get { return GetLine(mIndex + 1); }
		}
		
		// Current.
		//
		public string Current
		{
			get { return GetLine(mIndex); }
		}
		
		// Prev.
		//
		public string Prev
		{
			get { return GetLine(mIndex - 1); }
		}
		
		//--------------------------
		// Literal functions.
		//--------------------------
		
		// MoveNext.
		//
		public bool MoveNext()
		{
			// On failure the index is restored, so the cursor stays on the last line and Current
			// still reads it. For example, with 3 lines and index 2, MoveNext returns false and
			// the index stays 2.
			++mIndex;
			if (mIndex >= mLines.Count()) {
				--mIndex;
				return false;
			}
			return true;
		}
		
		// MovePrev.
		//
		public bool MovePrev()
		{
			--mIndex;
			if (mIndex < 0) {
				++mIndex;
				return false;
			}
			return true;
		}
		
		// Reset.
		//
		public void Reset()
		{
			mIndex = 0;
		}
		
		//--------------------------
		// Check of literal type functions.
		//--------------------------
		
		// IsTable.
		//
		public bool IsTable()
		{
			// A case-insensitive substring test on a line that is not a parameter, so "table" in a
			// parameter's name or value does not start a table.
			return Current.Contains("table", StringComparison.OrdinalIgnoreCase) && !IsParameter();
		}
		
		// IsParameter.
		//
		public bool IsParameter()
		{
			// A line with both '=' and ';' anywhere, in any order, counts. So 'x;y=z' matches, and
			// AsParameter then reads it as name 'x' and value 'y'.
			return Current.Contains("=") && Current.Contains(";");
		}
		
		//--------------------------
		// As of literal type functions.
		//--------------------------
		
		// AsTable.
		//
		public Table AsTable()
		{
			// Table reads from the current cursor position and leaves the cursor on the closing
			// line or on the last line.
			return new Table(this);
		}
		
		// AsParameter.
		//
		public IParameter AsParameter()
		{
			// "a=b;" gives "a" and "b", and "a=;" gives "a" and an empty value; text after the ';',
			// such as a trailing '\r', is not part of the value.
			string[] result = Current.Split(new char[] { '=', ';' }, StringSplitOptions.None);
			// result[1] exists because IsParameter requires a separator; a line with neither '='
			// nor ';' would throw here, so IsParameter must be checked first. Nothing is trimmed:
			// 'a = b;' gives the name 'a ' and the value ' b'.
			return new ParameterBase(result.First(), result[1]);
		}
		
		//--------------------------
		// Self functions.
		//--------------------------
		
		// GetLine.
		//
		private string GetLine(int index)
		{
			// Empty, negative and past-the-end indices all give an empty string, which IsTable and
			// IsParameter read as no match.
			if (!mLines.Any()) {
				return string.Empty;
			}
			
			if (index < 0) {
				return string.Empty;
			}
			
			if (index >= mLines.Count()) {
				return string.Empty;
			}
			
			return mLines[index];
		}
	}
	
	//--------------------------------------
	// Table.
	//--------------------------------------
	
	public class Table
	{
		private List<ColumnInfo> mColumns = new List<ColumnInfo>();
		private List<Row> mRows = new List<Row>();
		
		public Table(Interpreter interpreter)
		{
			mColumns.AddRange(GetColumns(interpreter.Current));
			
			// Steps off the header line. The loop then skips lines with '{', ends on a line with
			// '};' with the cursor left on it, and turns any other line into a Row.
			interpreter.MoveNext();
        	do {
				// The '{' test runs first, so a line holding both '{' and '};' is skipped rather
				// than ending the table. Continue in a do-while still evaluates MoveNext.
				if (interpreter.Current.Contains("{")) {
					continue;
				}
				else if (interpreter.Current.Contains("};")) {
					break;
				}
				
				// Without a closing '};', every remaining line becomes a row, and the loop stops
				// when MoveNext fails at the last line.
				mRows.Add(new Row(mColumns, interpreter.Current));
			} while (interpreter.MoveNext());
		}
		
		//------------------------------
		// Properties.
		//------------------------------
		
		// Columns.
		//
		public IEnumerable<ColumnInfo> Columns
		{
			get { return mColumns; }
		}
		
		// Rows.
		//
		public IEnumerable<Row> Rows
		{
			get { return mRows; }
		}
		
		//-------------------------------
		// Self functions.
		//-------------------------------
		
		private IEnumerable<ColumnInfo> GetColumns(string definition)
		{
			List<ColumnInfo> columns = new List<ColumnInfo>();
			
			// For 'table Items(string title, int count)', the text after the last '(' is 'string
			// title, int count)'. That splits into 'string title' and ' int count', and each piece
			// then splits on spaces into a type and a name.
			string[] columnDefinitions = definition.Split(new char[] { '(' }, StringSplitOptions.RemoveEmptyEntries).Last().Split(new char[] { ')', ',', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string columnDefinition in columnDefinitions) {
				string[] parserDefinition = columnDefinition.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				// A piece with other than two words, such as 'string' or 'long name x', is logged
				// and skipped. The column list can therefore be shorter than the header.
				if (parserDefinition.Count() == 2) {
					columns.Add(new ColumnInfo(parserDefinition.First(), parserDefinition.Last()));
				}
				else {
					Debug.LogError(string.Format("Data.RowSet - incorrect property definition: '{0}'.", definition));
				}
			}
			
			return columns;
		}
	}
	
	//--------------------------------------
	// ColumnInfo.
	//--------------------------------------
	
	public class ColumnInfo
	{
		/// <summary>
		/// The type is kept as text; Row matches it case-insensitively.
		/// </summary>
		public ColumnInfo(string type, string name)
		{
			Type = type;
			Name = name;
		}
		
		//---------------------------------
		// Properties.
		//---------------------------------
		
		// Type.
		//
		public string Type { get; private set; }
		
		// Name.
		//
		public string Name { get; private set; }
	}
	
	//--------------------------------------
	// Row.
	//--------------------------------------
	
	public class Row
	{
		private List<Cell> mProperties = new List<Cell>();
		
		public Row(IEnumerable<ColumnInfo> columns, string row)
		{
			// Values are split on commas with empty pieces dropped, so 'a,,b' gives two values,
			// and a comma inside a value splits it.
			string[] values = row.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToArray();
			// On a count mismatch the row is logged and kept with no cells, so Update and Set do
			// nothing for it. With columns (string title, int count), 'Sword, 3;' gives the cells
			// title='Sword' and count='3'.
			if (columns.Count() == values.Count()) {
				mProperties.AddRange(columns.Select((ColumnInfo c, int i) => {
					// Trim runs before TrimEnd, so a trailing '\r' or space after ';' is removed
					// first and the ';' then comes off: ' 3;\r' becomes '3'.
					string value = values[i].Trim().TrimEnd(';');
					switch (c.Type.ToLower()) {
					case "float" : 		return new CellFloat(c.Name, value);
					case "int" : 		return new CellInt(c.Name, value);
					case "string" :		return new CellString(c.Name, value);
					case "texture" :	return new CellTexture(c.Name, value);
					case "url" :		return new CellUrl(c.Name, value);
					case "sprite" : 	return new CellSprite(c.Name, value);
					// An unknown type gives a cell with an empty name and value, whose Update and
					// OnSet do nothing.
					default :			return new CellDefault() as Cell;
					}
				}));
			}
			else {
				Debug.LogError(string.Format("Data.Row - amount of properties is not matched to amount of property definition for row: {0}", row));
			}
		}
		
		//--------------------------
		// Self functions.
		//--------------------------
		
		// Update.
		//
		public void Update()
		{
			// Only texture cells do work here, downloading their image. Update must therefore run
			// before Set for textures to appear.
			mProperties.ForEach(p => p.Update());
		}
		
		// Set.
		//
		public void Set(GameObject parent)
		{
			mProperties.ForEach(p => p.Set(parent));
		}
	}
	
	//-------------------------------------------
	// Cell.
	//-------------------------------------------
	
	public abstract class Cell
	{
		public Cell(string type, string name, string value)
		{	
			Type = type;
			Name = name;
			Value = value;
		}
		
		//--------------------------
		// Properties.
		//--------------------------
		
		// Type.
		//
		public string Type { get; protected set; }
		
		// Name.
		//
		public string Name { get; protected set; }
		
		// Value.
		//
		public string Value { get; protected set; }
		
		//--------------------------
		// Template functions.
		//--------------------------
		
		// Update.
		//
		public abstract void Update();
		
		//--------------------------
		// Self functions.
		//--------------------------
		
		// Set.
		//
		public virtual void Set(GameObject parent)
		{
			// Searches depth-first from parent. The first object whose name matches Name, ignoring
			// case, gets OnSet, and its children are not searched. Otherwise every child is
			// searched, so matching objects in separate branches each get the value.
			if (parent == null) {
				return;
			}
			
			if (parent.name.Equals(Name, StringComparison.OrdinalIgnoreCase)) {
				OnSet(parent);
			}
			else {
				foreach (Transform child in parent.transform) {
					Set(child.gameObject);
				}
			}
		}
		
		// OnSet.
		//
		public abstract void OnSet(GameObject current);
	}
	
	//----------------------------------
	// CellDefault.
	//----------------------------------
	
	private class CellDefault : Cell
	{
		public CellDefault()
			: base(string.Empty, string.Empty, string.Empty)
		{
		}
		
		//-------------------------
		// Template functions.
		//-------------------------
		
		// Update.
		//
		public override void Update()
		{
		}
		
		//-------------------------
		// Self functions.
		//-------------------------
		
		// OnSet.
		//
		public override void OnSet(GameObject current)
		{
		}
	}
	
	//----------------------------------
	// CellString.
	//----------------------------------
	
	private class CellString : Cell
	{
		public CellString(string name, string value)
			: base("string", name, value)
		{
		}
		
		//-------------------------
		// Template functions.
		//-------------------------
		
		// Update.
		//
		public override void Update()
		{
		}
		
		//-------------------------
		// Self functions.
		//-------------------------
		
		// OnSet.
		//
		public override void OnSet(GameObject current)
		{
			UILabel label = current.GetComponent<UILabel>();
			if (label != null) {
				label.text = Value;
			}
			else {
				Debug.LogError(string.Format("Data.CellText - not possible to set '{0}' text to control with name '{1}' ", Value, current.name));
			}
		}
	}
	
	//----------------------------------
	// CellInt.
	//----------------------------------
	
	private class CellInt : Cell
	{
		public CellInt(string name, string value)
			: base("int", name, value)
		{
		}
		
		//-------------------------
		// Template functions.
		//-------------------------
		
		// Update.
		//
		public override void Update()
		{
		}
		
		//-------------------------
		// Self functions.
		//-------------------------
		
		// OnSet.
		//
		public override void OnSet(GameObject current)
		{
			UILabel label = current.GetComponent<UILabel>();
			if (label != null) {
				// The value stays as text and is not parsed as a number, so any string reaches the
				// label.
				label.text = Value;
			}
			else {
				Debug.LogError(string.Format("Data.CellInt - not possible to set '{0}' integer to control with name '{1}' ", Value, current.name));
			}
		}
	}
	
	//----------------------------------
	// CellFloat.
	//----------------------------------
	
	private class CellFloat : Cell
	{
		public CellFloat(string name, string value)
			: base("float", name, value)
		{
		}
		
		//-------------------------
		// Template functions.
		//-------------------------
		
		// Update.
		//
		public override void Update()
		{
		}
		
		//-------------------------
		// Self functions.
		//-------------------------
		
		// OnSet.
		//
		public override void OnSet(GameObject current)
		{
			UILabel label = current.GetComponent<UILabel>();
			if (label != null) {
				label.text = Value;
			}
			else {
				Debug.LogError(string.Format("Data.CellInt - not possible to set '{0}' float to control with name '{1}' ", Value, current.name));
			}
		}
	}
	
	//----------------------------------
	// CellTexture.
	//----------------------------------
	
	private class CellTexture : Cell
	{
		/// <summary>
		/// This is filled by Update and stays null until a download produces a texture; OnSet does
		/// nothing while it is null.
		/// </summary>
		private Texture mTexture;
		
		public CellTexture(string name, string value)
			: base("texture", name, value)
		{
		}
		
		//-------------------------
		// Template functions.
		//-------------------------
		
		// Update.
		//
		public override void Update()
		{
			// The download is waited for as in GetFromUrl; if it fails, no texture is stored and an
			// error is logged.
			WWW download = new WWW(Value);
			while (!download.isDone) {
			}
			if (download.isDone) {
				mTexture = download.texture;
			}
			
			if (mTexture == null) {
				Debug.LogError(string.Format("Data.CellTexture - not possible to load '{0}' texture to property with name '{1}' ", Value, Name));
			}
		}
		
		//-------------------------
		// Self functions.
		//-------------------------
		
		// OnSet.
		//
		public override void OnSet(GameObject current)
		{
			if (mTexture == null) {
				return;
			}
			
			UITexture texture = current.GetComponent<UITexture>();
			if (texture != null) {
				texture.mainTexture = mTexture;
			}
			else {
				Debug.LogError(string.Format("Data.CellTexture - not possible to set texture to control with name '{0}' ", current.name));
			}
		}
	}
	
	//-----------------------------
	// CellSprite.
	//-----------------------------
	
	private class CellSprite : Cell
	{
		public CellSprite(string name, string value)
			: base("sprite", name, value)
		{
		}

		//------------------------
		// Template functions.
		//------------------------
		
		// Update.
		//
		public override void Update()
		{
		}
		
		//------------------------
		// Self functions.
		//------------------------
		
		// OnSet.
		//
		public override void OnSet(GameObject current)
		{
			UISprite sprite = current.GetComponent<UISprite>();
			if(sprite != null) {
				sprite.spriteName = Value;
			}
			else {
				Debug.LogError(string.Format("Data.CellSprite - not possible to set sprite '{0}' to control with name '{1}' ", Value, current.name));
			}
		}
	}
	
	//---------------------------------
	// CellUrl.
	//---------------------------------
	
	private class CellUrl : Cell
	{
		public CellUrl(string name, string value)
			: base("url", name, value)
		{
		}
		
		//-------------------------
		// Template functions.
		//-------------------------
		
		// Update.
		//
		public override void Update()
		{
		}
		
		//-------------------------
		// Self functions.
		//-------------------------
		
		// OnSet.
		//
		public override void OnSet(GameObject current)
		{
			// The URL is attached only to objects with a UIButton. An existing UrlCommand is
			// reused, so repeated Set calls replace its Url instead of adding components.
			UIButton button = current.GetComponent<UIButton>();
			if (button != null) {
				UrlCommand command = current.GetComponent<UrlCommand>();
				if (command == null) {
					command = current.AddComponent<UrlCommand>();
				}
				command.Url = Value;
			}
			else {
				Debug.LogError(string.Format("Data.CellUrl - not possible to set '{0}' url to control with name '{1}' ", Value, current.name));
			}
		}
		
		//----------------------
		// UrlCommand.
		//----------------------
		
		private class UrlCommand : MonoBehaviour
		{
			//-----------------------------
			// Properties.
			//-----------------------------
			
			// Url.
			//
			public string Url { get; set; }
			
			//-----------------------------
			// MonoBehaviour functions.
			//-----------------------------
			
			// OnPress.
			//
			private void OnPress(bool isPressed)
			{
				// Opens the URL on press down, not on release, and only while the component is
				// enabled and has a URL.
				if (enabled && isPressed && !string.IsNullOrEmpty(Url)) {
					Application.OpenURL(Url);
				}
			}
		}
	}
}
