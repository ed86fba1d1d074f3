/*
 * Finds, by reflection and naming convention, how an object of one type reaches related objects of
 * another type. The result is cached per pair of short type names in a static dictionary shared by
 * all callers. A related collection is found through a list property plus matching add and remove
 * methods; failing that, a single related object is found through an accessor property. Either
 * kind may also have a boolean override property. The instance wrappers then read the list, invoke
 * the add or remove method, and get or set the override flag on a given object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using System.ComponentModel;

namespace Zenvedex.nTier.VOps.Client.UI.Data
{
	class ObjFunctions
	{
		/// <summary>
		/// Private, so instances come only from GetFunctions.
		/// </summary>
		ObjFunctions() { }

		static internal Dictionary<string, ObjFunctions> TypeFunctions = new Dictionary<string, ObjFunctions>();

		#region Static Methods

		/// <summary>
		/// Example with source type Order and destination type Line. The cache key is "Order_Line".
		/// The lookup first tries list property "OrderID_Line_list", with methods
		/// "OrderID_Line_list_add" and "OrderID_Line_list_remove" and override
		/// "OrderID_Line_list_override". Without that list, it tries accessor "LineID" and override
		/// "LineID_override". Missing pieces throw ArgumentNullException, which ZenvedexDataControl
		/// catches. A failed lookup is never cached, so it is repeated on the next call.
		/// </summary>
		static internal ObjFunctions GetFunctions(object fromObj, Type destT)
		{
			string key = GetKeyName(fromObj.GetType(), destT);
			if (TypeFunctions.ContainsKey(key))
				return TypeFunctions[key];

			Type fromT = fromObj.GetType();

			ObjFunctions objFuncs = new ObjFunctions();

			// see if a foreign collection
			objFuncs.ListProperty = fromT.GetProperty(GetListName(fromT, destT));
			if (objFuncs.ListProperty == null)
			{
				// if not a foreign collection then maybe a foreign core
				objFuncs.ObjectAccessor = fromT.GetProperty(GetObjectName(destT));
				if (objFuncs.ObjectAccessor == null)
					throw new ArgumentNullException("Property Accessor not found on object '" + fromT.Name + "' for object '" + destT.Name + "'.");

				// The override property is optional and stays null when absent.
				objFuncs.OverrideObject = fromT.GetProperty(GetOverrideName(objFuncs.ObjectAccessor.Name));

			}
			else
			{
				// if a foreign collection then it must also have add and remove methods
				objFuncs.AddObject = fromT.GetMethod(GetAdder(objFuncs.ListProperty));
				if (objFuncs.AddObject == null)
					throw new ArgumentNullException("Adder not found for '" + objFuncs.ListProperty.Name + "' for object '" + destT.FullName + "'.");

				objFuncs.RemoveObject = fromT.GetMethod(GetRemover(objFuncs.ListProperty));
				if (objFuncs.RemoveObject == null)
					throw new ArgumentNullException("Remover not found for '" + objFuncs.ListProperty.Name + "' for object '" + destT.FullName + "'.");

				objFuncs.OverrideObject = fromT.GetProperty(GetOverrideName(objFuncs.ListProperty.Name));
			}

			TypeFunctions.Add(key, objFuncs);
			return objFuncs;

		}

		static string GetRemover(PropertyInfo ListProperty)
		{
			return string.Format("{0}_remove", ListProperty.Name);
		}

		static string GetAdder(PropertyInfo ListProperty)
		{
			return string.Format("{0}_add", ListProperty.Name);
		}

		static string GetListName(Type sourceT, Type destT)
		{
			return string.Format("{0}ID_{1}_list", sourceT.Name, destT.Name);
		}

		static string GetKeyName(Type sourceT, Type destT)
		{
			return string.Format("{0}_{1}", sourceT.Name, destT.Name);
		}

		static string GetObjectName(Type destT)
		{
			return string.Format("{0}ID", destT.Name);
		}

		static string GetOverrideName(string accessor)
		{
			return string.Format("{0}_override", accessor);
		}

		#endregion

		#region Instance Methods

		private PropertyInfo overrideObject = null;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal PropertyInfo OverrideObject
		{
			get { return overrideObject; }
			private set { overrideObject = value; }
		}

		private PropertyInfo objectAccessor = null;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public PropertyInfo ObjectAccessor
		{
			get { return objectAccessor; }
			set { objectAccessor = value; }
		}

		private MethodInfo removeObject = null;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal MethodInfo RemoveObject
		{
			get { return removeObject; }
			private set { removeObject = value; }
		}

		private MethodInfo addObject = null;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal MethodInfo AddObject
		{
			get { return addObject; }
			private set { addObject = value; }
		}

		private PropertyInfo listProperty = null;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal PropertyInfo ListProperty
		{
			get { return listProperty; }
			private set { listProperty = value; }
		}

		/// <summary>
		/// Valid only for a collection pair; for an accessor pair, ListProperty is null.
		/// </summary>
		internal IList ListValue(object obj)
		{
			return (IList)ListProperty.GetValue(obj, null);
		}

		internal void RemoveValue(object obj, object val)
		{
			RemoveObject.Invoke(obj, new object[] { val });
		}

		internal void AddValue(object obj, object val)
		{
			AddObject.Invoke(obj, new object[] { val });
		}

		internal bool GetOverriden(object obj)
		{
			return (bool)OverrideObject.GetValue(obj, null);
		}

		internal void SetOverride(object obj, bool or)
		{
			OverrideObject.SetValue(obj, or, null);
		}

		#endregion
	}
}
