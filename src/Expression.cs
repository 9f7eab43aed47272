/*
 * Builds expression components on a template's GameObject and tokenizes expression text for them.
 * Create adds an ExpressionBase component and, when given text, calls Initialize on it. The nested
 * Interpreter breaks the text into literals with Separate, using brackets, commas, semicolons and
 * quotes as separators. It then walks the literals with a cursor, classifying each one and adding
 * the matching ExpressionBase subclass to the owner's GameObject. Known parameter names and
 * command type names are gathered once into static tables shared by every Interpreter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Reflection;

public static class Expression
{
	//-------------------------
	// Create functions.
	//-------------------------
	
	// Create.
	//
	public static IExpression Create(TemplateBase template, string expression)
	{
		ExpressionBase result = template.gameObject.AddComponent<ExpressionBase>();
		result.Initialize(template, expression);
		return result;
	}
	
	// Create.
	//
	public static IExpression Create(TemplateBase template)
	{
		// This adds the component without calling Initialize.
		return template.gameObject.AddComponent<ExpressionBase>();
	}
	
	//-------------------------
	// Debug functions.
	//-------------------------
	
	public static void Log(this IExpression expression)
	{		
		// Any other IExpression implementation is ignored.
		ExpressionBase expressionBase = expression as ExpressionBase;
		if (expressionBase != null) {
			expressionBase.Log();
		}
	}
	
	//----------------------------------
	// Interpreter.
	//----------------------------------
	
	
	public class Interpreter
	{
		
		// Owner.
		//
		private TemplateBase mOwner;
		
		// List of string to get as a parsed expression.
		//
		private List<string> mLiterals = new List<string>();
		
		// Index.
		//
		private int mIndex;
		

		// All parameters
		private static Dictionary<string, List<IParameter>> mParameters = new Dictionary<string, List<IParameter>>();
		
		/**
		 * All type expressions.
		 **/
		private static HashSet<string> mCommands = new HashSet<string>();
		
		//-------------------------
		// Constructor.
		//-------------------------
		
		public Interpreter(TemplateBase owner, string expression)
		{
			mOwner = owner;
			
			mLiterals.AddRange(expression.Separate(new string[] { "{", "(", "[", "}", ")", "]", ",", ";", "'" }));
			
			// The static tables are filled before Reset. Each Prepare method runs only while its
			// table is empty, so the first Interpreter fixes them for all later ones, and
			// parameters created afterwards are not found.
			PrepareParameters();
			PrepareCommands();
			Reset();
		}
		
		//--------------------------
		// Properties.
		//--------------------------
		
		// Literals.
		//
		public IEnumerable<string> Literals
		{
			get { return mLiterals; }
		}
		
		// Next.
		//
		public string Next
		{
			get { return GetLiteral(mIndex + 1); }
		}
		
		// Current.
		//
		public string Current
		{
			get { return GetLiteral(mIndex); }
		}
		
		// Prev.
		//
		public string Prev
		{
			get { return GetLiteral(mIndex - 1); }
		}
		
		//--------------------------
		// Literal functions.
		//--------------------------
		
		// MoveNext.
		//
		public bool MoveNext()
		{
			++mIndex;
			if (mIndex >= mLiterals.Count()) {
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
		
		// IsBoolean.
		//
		public bool IsBoolean()
		{
			return Current.IsBoolean();
		}
		
		// IsInteger.
		//
		public bool IsInteger()
		{
			return Current.IsInteger();
		}
		
		// IsFloat.
		//
		public bool IsFloat()
		{
			return Current.IsFloat();
		}
		
		// IsString.
		//
		public bool IsString()
		{
			return Current.Contains("'");
		}
			
		// IsParameter.
		//
		public bool IsParameter()
		{
			// The lookup is exact and case-sensitive, and the literal is not trimmed, unlike in
			// IsCommand.
			return mParameters.ContainsKey(Current);
		}
		
		// IsCommand.
		//
		public bool IsCommand()
		{
			// Command names are type names prefixed with 'ExpressionCommand', so the literal ' Add
			// ' matches a class ExpressionCommandAdd after trimming.
			return mCommands.Contains("ExpressionCommand" + Current.Trim());
		}
		
		// IsArrayEnter.
		//
		public bool IsArrayEnter()
		{
			return Current.Contains("{") || Current.Contains("(") || Current.Contains("[");
		}
		
		// IsArrayExit.
		//
		public bool IsArrayExit()
		{
			return Current.Contains("}") || Current.Contains(")") || Current.Contains("]");
		}
		
		// IsDelim.
		//
		public bool IsDelimiter()
		{
			return Current.Contains(",") || Current.Contains(";");
		}
		
		// IsEmpty.
		//
		public bool IsEmpty()
		{
			// This is true when every character is a space, so an empty literal, which
			// out-of-range reads return, also counts as empty; tabs do not count.
			return Current.Where(c => c == ' ').Count() == Current.Length;
		}
		
		// IsOperator.
		//
		public bool IsOperator()
		{
			return false;
		}
		
		//--------------------------
		// As of literal type functions.
		//--------------------------
		
		// AsBoolean.
		//
		public object AsBoolean()
		{
			return Current.AsBoolean();
		}
		
		// AsInteger.
		//
		public object AsInteger()
		{
			return Current.AsInteger();
		}
		
		// AsFloat.
		//
		public object AsFloat()
		{
			return Current.AsFloat();
		}
		
		// AsString.
		//
		public object AsString()
		{
			return Current;
		}
		
		// AsParameter.
		//
		public IParameter AsParameter()
		{
			if (mParameters.ContainsKey(Current)) {
				// When several templates share a name, the first one found is used.
				return mParameters[Current].First();
			}
			return null;
		}
		
		//---------------------------------
		// Create of literal type functions.
		//---------------------------------
		
		// CreateBoolean.
		//
		public ExpressionBase CreateBoolean()
		{
			// Boolean, integer and float literals all get the same constant component; the kind of
			// value is not recorded here.
			return mOwner.gameObject.AddComponent<ExpressionBaseConstant>();
		}
		
		// CreateInteger.
		//
		public ExpressionBase CreateInteger()
		{
			return mOwner.gameObject.AddComponent<ExpressionBaseConstant>();
		}
		
		// CreateFloat.
		//
		public ExpressionBase CreateFloat()
		{
			return mOwner.gameObject.AddComponent<ExpressionBaseConstant>();
		}
		
		// CreateString.
		//
		public ExpressionBase CreateString()
		{
			return mOwner.gameObject.AddComponent<ExpressionBaseString>();
		}
		
		// CreateParameter.
		//
		public ExpressionBase CreateParameter()
		{
			return mOwner.gameObject.AddComponent<ExpressionBaseParameter>();
		}
		
		// CreateCommand
		//
		public ExpressionBase CreateCommand()
		{
			// Type.GetType with a bare name finds only types without a namespace in this assembly
			// or the core library. The trimmed literal must match, as IsCommand checked.
			Type type = Type.GetType("ExpressionCommand" + Current.Trim());
			return mOwner.gameObject.AddComponent(type) as ExpressionBase;
		}

		// CreateArray.
		//
		public ExpressionBase CreateArray()
		{
			return mOwner.gameObject.AddComponent<ExpressionBaseArray>();
		}
		
		//--------------------------
		// Self functions.
		//--------------------------
		
		// PrepareParameters.
		//
		private void PrepareParameters()
		{
			// first time
			if (!mParameters.Any()) {
				
				// Parameters come from every template under TemplateRoot at that moment. They are
				// grouped by name, with duplicates kept in discovery order.
				IEnumerable<IParameter> parameters = TemplateRoot.Instance.FindAllTemplates<IParameter>();

				foreach (IParameter parameter in parameters) {
					
					if (mParameters.ContainsKey(parameter.Name)) {
						mParameters[parameter.Name].Add(parameter);
					}
					else {
						mParameters[parameter.Name] = new List<IParameter>{ parameter };
					}
				}
			}
		}
		
		// PrepareCommands.
		//
		private void PrepareCommands()
		{
			if (!mCommands.Any()) {
				
				Assembly assembly = Assembly.GetAssembly(this.GetType());
				
				IEnumerable<Type> expressions = assembly.GetTypes().Where((Type type) => {
					// Every type assignable to ExpressionCommand in this assembly is registered by
					// its simple name, with the base type itself excluded.
					return typeof(ExpressionCommand).IsAssignableFrom(type) && !type.Equals(typeof(ExpressionCommand));
				});
				
				foreach (Type type in expressions) {
					mCommands.Add(type.Name);
				}
			}
		}
		
		// GetLiteral.
		//
		private string GetLiteral(int index)
		{
			// Out-of-range reads return an empty string, which IsEmpty treats as empty and the
			// lookups treat as no match.
			if (!mLiterals.Any()) {
				return string.Empty;
			}
			
			if (index < 0) {
				return string.Empty;
			}
			
			if (index >= mLiterals.Count()) {
				return string.Empty;
			}
			
			return mLiterals[index];
		}
	}
}
