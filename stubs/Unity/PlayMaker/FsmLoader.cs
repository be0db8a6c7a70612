// Part of the PlayMaker replacement (not PlayMaker API): builds a state machine from its file. A
// machine ships as a small text file under Resources/ (e.g. Resources/Fsm/Login.fsm), which the view
// names on its PlayMakerFSM (".fsmResource = Fsm/Login"). One line an item; the number of leading
// tabs gives its depth, as in a view file (see ViewLoader):
//
//   Name                    depth 0, the first item: the machine's name (PlayMakerFSM.FsmName).
//   FsmType $name = value   depth 1: a variable of the machine, its type (FsmFloat, FsmInt, FsmBool,
//                           FsmString, FsmColor, FsmObject, FsmGameObject), name and starting value;
//                           without "= value" it starts at its type's default.
//   EVENT -> State          depth 1: a global transition, taken from any state that has no
//                           transition of its own for that event.
//   State  or  *State       depth 1: a state; "*" marks the start state (else the first state is).
//   +ActionClass            depth 2: an action of the state above, run in the order listed. The class
//                           derives from FsmStateAction and is found in any loaded assembly, by its
//                           full name or by its name (HutongGames.PlayMaker.Actions.X is X). It is
//                           made, Reset() is called as the editor does when adding it, then its
//                           fields are set.
//   EVENT -> State          depth 2: a transition of the state above.
//   .field = value          depth 3: a field of the action above.
//   # ...                   a comment; blank lines are skipped.
//
// Values are read as in a view file (numbers, true/false, enum names, text or "quoted text",
// (r, g, b[, a]) colours, (x, y, z) vectors, [a, b] arrays, null, @Path for an object under the
// machine's own GameObject, view:Path for a view). On top of that:
//   $name       binds a field of an Fsm variable type (FsmFloat, ...) to the machine's variable of
//               that name: the action then reads and writes the machine's variable. A literal
//               string that starts with $ is written in quotes.
//   EVENT       a field of type FsmEvent names the event the action sends; null for none.
//   [a, $b]     an array of Fsm variables or events holds literals and bindings alike.
// After Reset and the listed fields, an Fsm variable field still null gets a variable of its type
// holding the default, as the editor's serializer would give it (an FsmEvent field stays null).
//
// Example:
//   Sample
//   	FsmFloat $fadeTime = 0.5
//   	FsmBool $tutorialPass = false
//   	SKIP -> End
//   	*Intro
//   		+SceneFadeIn
//   			.fadeInTime = $fadeTime
//   			.fadeColor = (0, 0, 0, 1)
//   			.loadedEvent = LOADED
//   		LOADED -> Wait
//   	Wait
//   		+ShowTutorialText
//   			.descID = 1201
//   		FINISHED -> End
//   	End
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	internal static class FsmLoader
	{
		sealed class StateItem
		{
			public string name;
			public bool start;
			public int line;
			public readonly List<ActionItem> actions = new List<ActionItem>();
			public readonly List<TransitionItem> transitions = new List<TransitionItem>();
		}

		sealed class ActionItem
		{
			public string className;
			public int line;
			public readonly List<FieldItem> fields = new List<FieldItem>();
		}

		sealed class FieldItem
		{
			public string name;
			public string value;
			public int line;
		}

		sealed class TransitionItem
		{
			public string eventName;
			public string toState;
			public int line;
		}

		sealed class VariableItem
		{
			public string typeName;
			public string name;
			public string value;
			public int line;
		}

		static readonly Regex s_Variable = new Regex(@"^(Fsm\w+)\s+\$([^\s=]+)\s*(?:=\s*(.*))?$");
		static readonly Dictionary<string, Type> s_ActionTypes = new Dictionary<string, Type>();

		// Builds the machine of the file's text for its PlayMakerFSM; source names the file in errors.
		internal static Fsm Load(string text, string source, MonoBehaviour owner)
		{
			string machineName = null;
			List<VariableItem> variables = new List<VariableItem>();
			List<TransitionItem> globals = new List<TransitionItem>();
			List<StateItem> states = new List<StateItem>();
			StateItem state = null;
			ActionItem action = null;
			string[] lines = text.Split('\n');
			for (int i = 0; i < lines.Length; ++i)
			{
				string raw = lines[i].TrimEnd('\r');
				int depth = 0;
				while (depth < raw.Length && raw[depth] == '\t')
					++depth;
				string item = raw.Substring(depth).Trim();
				if (item.Length == 0 || item[0] == '#')
					continue;
				if (machineName == null)
				{
					if (depth != 0)
						throw Error(source, i, "the first line is the machine's name, at no depth");
					machineName = item;
					continue;
				}
				switch (depth)
				{
					case 0:
						throw Error(source, i, "a file holds one machine");
					case 1:
						{
							action = null;
							state = null;
							Match m = s_Variable.Match(item);
							if (m.Success)
							{
								VariableItem v = new VariableItem();
								v.typeName = m.Groups[1].Value;
								v.name = m.Groups[2].Value;
								v.value = m.Groups[3].Success ? m.Groups[3].Value.Trim() : null;
								v.line = i;
								variables.Add(v);
							}
							else if (item.Contains("->"))
								globals.Add(ReadTransition(item, source, i));
							else
							{
								state = new StateItem();
								state.start = item[0] == '*';
								state.name = state.start ? item.Substring(1).Trim() : item;
								state.line = i;
								if (state.name.Length == 0)
									throw Error(source, i, "a state needs a name");
								states.Add(state);
							}
							break;
						}
					case 2:
						if (state == null)
							throw Error(source, i, "actions and transitions belong to a state one tab less deep");
						if (item[0] == '+')
						{
							action = new ActionItem();
							action.className = item.Substring(1).Trim();
							action.line = i;
							state.actions.Add(action);
						}
						else if (item.Contains("->"))
						{
							action = null;
							state.transitions.Add(ReadTransition(item, source, i));
						}
						else
							throw Error(source, i, "expected +ActionClass or EVENT -> State");
						break;
					case 3:
						{
							if (action == null)
								throw Error(source, i, "a field belongs to an action one tab less deep");
							int eq = item.IndexOf('=');
							if (item[0] != '.' || eq < 0)
								throw Error(source, i, "expected .field = value");
							FieldItem f = new FieldItem();
							f.name = item.Substring(1, eq - 1).Trim();
							f.value = item.Substring(eq + 1).Trim();
							f.line = i;
							action.fields.Add(f);
							break;
						}
					default:
						throw Error(source, i, "nothing is deeper than an action's field");
				}
			}
			if (machineName == null)
				throw Error(source, 0, "no machine name");
			if (states.Count == 0)
				throw Error(source, 0, "a machine has at least one state");

			GameObject root = owner == null ? null : owner.gameObject;
			Fsm fsm = new Fsm(machineName, owner);
			foreach (VariableItem v in variables)
			{
				if (fsm.FindVariable(v.name) != null)
					throw Error(source, v.line, "a second variable $" + v.name);
				Type type = typeof(NamedVariable).Assembly.GetType("HutongGames.PlayMaker." + v.typeName, false);
				if (type == null || !typeof(NamedVariable).IsAssignableFrom(type) || type.IsAbstract)
					throw Error(source, v.line, "no variable type " + v.typeName);
				NamedVariable variable = (NamedVariable)Activator.CreateInstance(type);
				variable.Name = v.name;
				if (v.value != null)
				{
					try
					{
						variable.RawValue = ViewLoader.Parse(v.value, variable.ValueType, root);
					}
					catch (Exception e)
					{
						throw Error(source, v.line, e.Message);
					}
				}
				fsm.AddVariable(variable);
			}

			bool startMarked = false;
			foreach (StateItem s in states)
			{
				if (fsm.FindState(s.name) != null)
					throw Error(source, s.line, "a second state " + s.name);
				if (s.start && startMarked)
					throw Error(source, s.line, "a second start state");
				startMarked |= s.start;
				fsm.AddState(new FsmState(fsm, s.name), s.start);
			}
			foreach (TransitionItem t in globals)
				fsm.AddGlobalTransition(MakeTransition(fsm, t, source));
			foreach (StateItem s in states)
			{
				FsmState fsmState = fsm.FindState(s.name);
				foreach (TransitionItem t in s.transitions)
				{
					if (fsmState.Target(t.eventName) != null)
						throw Error(source, t.line, "a second transition for " + t.eventName + " in " + s.name);
					fsmState.AddTransition(MakeTransition(fsm, t, source));
				}
				foreach (ActionItem a in s.actions)
					fsmState.AddAction(MakeAction(fsm, fsmState, a, source, root));
			}
			return fsm;
		}

		static TransitionItem ReadTransition(string item, string source, int line)
		{
			int arrow = item.IndexOf("->", StringComparison.Ordinal);
			TransitionItem t = new TransitionItem();
			t.eventName = item.Substring(0, arrow).Trim();
			t.toState = item.Substring(arrow + 2).Trim();
			t.line = line;
			if (t.eventName.Length == 0 || t.toState.Length == 0)
				throw Error(source, line, "expected EVENT -> State");
			return t;
		}

		static FsmTransition MakeTransition(Fsm fsm, TransitionItem t, string source)
		{
			FsmState to = fsm.FindState(t.toState);
			if (to == null)
				throw Error(source, t.line, "no state " + t.toState);
			return new FsmTransition(t.eventName, to);
		}

		static FsmStateAction MakeAction(Fsm fsm, FsmState state, ActionItem a, string source, GameObject root)
		{
			Type type = ActionType(a.className);
			if (type == null)
				throw Error(source, a.line, "no action class " + a.className);
			FsmStateAction action;
			try
			{
				action = (FsmStateAction)Activator.CreateInstance(type, true);
				action.Init(fsm, state);
				action.Reset();
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				throw Error(source, a.line, "making " + a.className + " failed: " + inner.Message);
			}
			foreach (FieldItem f in a.fields)
			{
				FieldInfo field = FindField(type, f.name);
				if (field == null)
					throw Error(source, f.line, "no field " + f.name + " on " + type.Name);
				try
				{
					field.SetValue(action, Value(f.value, field.FieldType, fsm, root));
				}
				catch (Exception e)
				{
					throw Error(source, f.line, e.Message);
				}
			}
			FillDefaults(action, type);
			return action;
		}

		static FieldInfo FindField(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(FsmStateAction); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, flags);
				if (f != null)
					return f;
			}
			return null;
		}

		// What the editor's serializer gives a field that nothing set: a variable holding the default,
		// an empty array of variables.
		static void FillDefaults(FsmStateAction action, Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(FsmStateAction); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsInitOnly || f.GetValue(action) != null)
						continue;
					Type ft = f.FieldType;
					if (typeof(NamedVariable).IsAssignableFrom(ft) && !ft.IsAbstract)
						f.SetValue(action, Activator.CreateInstance(ft));
					else if (ft.IsArray && (typeof(NamedVariable).IsAssignableFrom(ft.GetElementType()) || ft.GetElementType() == typeof(FsmEvent)))
						f.SetValue(action, Array.CreateInstance(ft.GetElementType(), 0));
				}
			}
		}

		static object Value(string value, Type type, Fsm fsm, GameObject root)
		{
			if (typeof(NamedVariable).IsAssignableFrom(type))
			{
				if (value.StartsWith("$"))
				{
					string name = value.Substring(1).Trim();
					NamedVariable bound = fsm.FindVariable(name);
					if (bound == null)
						throw new FormatException("no variable $" + name);
					if (!type.IsInstanceOfType(bound))
						throw new FormatException("$" + name + " is a " + bound.GetType().Name + ", the field a " + type.Name);
					return bound;
				}
				if (value == "null")
					return null;
				if (type.IsAbstract)
					throw new FormatException("a " + type.Name + " field takes a $variable");
				NamedVariable literal = (NamedVariable)Activator.CreateInstance(type);
				literal.RawValue = ViewLoader.Parse(value, literal.ValueType, root);
				return literal;
			}
			if (type == typeof(FsmEvent))
			{
				if (value == "null")
					return null;
				return new FsmEvent((string)ViewLoader.Parse(value, typeof(string), root));
			}
			if (type.IsArray && (typeof(NamedVariable).IsAssignableFrom(type.GetElementType()) || type.GetElementType() == typeof(FsmEvent)))
			{
				if (value == "null")
					return null;
				List<string> items = ViewLoader.SplitList(value);
				Array array = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; ++i)
					array.SetValue(Value(items[i], type.GetElementType(), fsm, root), i);
				return array;
			}
			return ViewLoader.Parse(value, type, root);
		}

		// An action class by its full name, else by its name, among the loaded assemblies; when none
		// is found, the assemblies that the loaded ones reference are loaded and searched too.
		static Type ActionType(string name)
		{
			Type found;
			lock (s_ActionTypes)
			{
				if (s_ActionTypes.TryGetValue(name, out found))
					return found;
			}
			found = SearchActionType(name);
			if (found == null && LoadReferencedAssemblies())
				found = SearchActionType(name);
			if (found != null)
			{
				lock (s_ActionTypes)
					s_ActionTypes[name] = found;
			}
			return found;
		}

		static Type SearchActionType(string name)
		{
			Type byName = null;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = asm.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = Array.FindAll(e.Types, t => t != null);
				}
				foreach (Type t in types)
				{
					if (t.IsAbstract || !typeof(FsmStateAction).IsAssignableFrom(t))
						continue;
					if (t.FullName == name)
						return t;
					if (t.Name == name && byName == null)
						byName = t;
				}
			}
			return byName;
		}

		static bool LoadReferencedAssemblies()
		{
			HashSet<string> loaded = new HashSet<string>();
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly asm in assemblies)
				loaded.Add(asm.GetName().Name);
			bool any = false;
			foreach (Assembly asm in assemblies)
			{
				foreach (AssemblyName reference in asm.GetReferencedAssemblies())
				{
					if (loaded.Contains(reference.Name))
						continue;
					loaded.Add(reference.Name);
					try
					{
						Assembly.Load(reference);
						any = true;
					}
					catch (Exception)
					{
					}
				}
			}
			return any;
		}

		static FormatException Error(string source, int line, string what)
		{
			return new FormatException(source + ":" + (line + 1) + ": " + what);
		}
	}
}
