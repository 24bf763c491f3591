// Stand-in for the Dialoguer dialogue library: the dialogue data (phases read from dialogues.txt, embedded beside it) and the global variables.
using System;
using System.Collections.Generic;
using System.IO;
using DialoguerEditor;

/// <summary>Dialoguer's global variables; stored in the save file through Get/SetGlobalVariablesObject.</summary>
[Serializable]
public class DialoguerGlobalVariables
{
	public List<bool> booleans = new List<bool>();
	public List<float> floats = new List<float>();
	public List<string> strings = new List<string>();
}

/// <summary>One step of a dialogue, as dialogues.txt writes it (see the comment at the top of that file).</summary>
public class DialoguerPhase
{
	public DialogueEditorPhaseTypes type;
	public string text = string.Empty;         // text, message or compared/set value
	public string metadata = string.Empty;
	public string[] choices;                   // branched text
	public int[] nexts;                        // following phase(s): one, one per choice, or true/false
	public DialogueEditorWaitTypes waitType;
	public float waitAmount;
	public VariableEditorScopes scope;
	public VariableEditorTypes variableType;
	public int variable;
	public VariableEditorSetEquation setEquation;
	public VariableEditorGetEquation getEquation;
}

public static class DialoguerData
{
	public const string ResourceName = "Dialoguer.dialogues.txt";

	public static int GlobalBooleans, GlobalFloats, GlobalStrings;
	public static readonly Dictionary<int, List<DialoguerPhase>> Dialogues = new Dictionary<int, List<DialoguerPhase>>();

	public static void Load()
	{
		// The phases come from a text resource embedded in this assembly, while Dialoguer loads
		// its dialogue data as an asset through Resources.
		using (Stream stream = typeof(DialoguerData).Assembly.GetManifestResourceStream(ResourceName))
		{
			if (stream == null)
			{
				throw new InvalidOperationException("Dialoguer: resource " + ResourceName + " is missing from the build.");
			}
			Parse(new StreamReader(stream).ReadToEnd());
		}
	}

	public static void Parse(string source)
	{
		Dialogues.Clear();
		List<DialoguerPhase> phases = null;
		string[] lines = source.Split('\n');
		for (int n = 0; n < lines.Length; n++)
		{
			string line = lines[n].Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			string[] f = line.Split('|');
			for (int i = 0; i < f.Length; i++)
			{
				f[i] = f[i].Trim();
			}
			string[] words = f[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				if (words[0] == "globals")
				{
					GlobalBooleans = int.Parse(words[1]);
					GlobalFloats = int.Parse(words[2]);
					GlobalStrings = int.Parse(words[3]);
				}
				else if (words[0] == "dialogue")
				{
					phases = new List<DialoguerPhase>();
					Dialogues[(int)Enum.Parse(typeof(DialoguerDialogues), words[1])] = phases;
				}
				else
				{
					phases.Add(ParsePhase(f, phases.Count));
				}
			}
			catch (Exception e)
			{
				throw new FormatException("Dialoguer data, line " + (n + 1) + ": " + line, e);
			}
		}
	}

	static DialoguerPhase ParsePhase(string[] f, int index)
	{
		DialoguerPhase p = new DialoguerPhase();
		p.type = (DialogueEditorPhaseTypes)Enum.Parse(typeof(DialogueEditorPhaseTypes), f[0]);
		switch (p.type)
		{
			case DialogueEditorPhaseTypes.TextPhase:
				p.text = f[1];
				p.nexts = new int[] { Next(f, 2, index) };
				break;
			case DialogueEditorPhaseTypes.BranchedTextPhase:
				p.text = f[1];
				p.choices = new string[f.Length - 2];
				p.nexts = new int[f.Length - 2];
				for (int i = 2; i < f.Length; i++)
				{
					int eq = f[i].LastIndexOf('=');
					p.choices[i - 2] = f[i].Substring(0, eq).Trim();
					p.nexts[i - 2] = int.Parse(f[i].Substring(eq + 1));
				}
				break;
			case DialogueEditorPhaseTypes.WaitPhase:
				p.waitType = (DialogueEditorWaitTypes)Enum.Parse(typeof(DialogueEditorWaitTypes), f[1]);
				p.waitAmount = float.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture);
				p.nexts = new int[] { Next(f, 3, index) };
				break;
			case DialogueEditorPhaseTypes.SetVariablePhase:
			case DialogueEditorPhaseTypes.ConditionalPhase:
				p.scope = (VariableEditorScopes)Enum.Parse(typeof(VariableEditorScopes), f[1]);
				p.variableType = (VariableEditorTypes)Enum.Parse(typeof(VariableEditorTypes), f[2]);
				p.variable = int.Parse(f[3]);
				p.text = f[5];
				if (p.type == DialogueEditorPhaseTypes.SetVariablePhase)
				{
					p.setEquation = (VariableEditorSetEquation)Enum.Parse(typeof(VariableEditorSetEquation), f[4]);
					p.nexts = new int[] { Next(f, 6, index) };
				}
				else
				{
					p.getEquation = (VariableEditorGetEquation)Enum.Parse(typeof(VariableEditorGetEquation), f[4]);
					p.nexts = new int[] { int.Parse(f[6]), int.Parse(f[7]) };
				}
				break;
			case DialogueEditorPhaseTypes.SendMessagePhase:
				p.text = f[1];
				p.metadata = f.Length > 2 ? f[2] : string.Empty;
				p.nexts = new int[] { Next(f, 3, index) };
				break;
			case DialogueEditorPhaseTypes.EmptyPhase:
				p.nexts = new int[] { Next(f, 1, index) };
				break;
		}
		return p;
	}

	/// <summary>The field names the following phase; when it is left out, the phase on the next line follows.</summary>
	static int Next(string[] f, int field, int index)
	{
		return f.Length > field && f[field].Length > 0 ? int.Parse(f[field]) : index + 1;
	}
}
