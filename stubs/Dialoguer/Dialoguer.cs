// Stand-in for the Dialoguer dialogue library: Dialoguer (runs a dialogue's phases, keeps its variables, raises its events), DialoguerEvents, DialoguerTextData.
using System;
using System.Collections.Generic;
using System.Globalization;
using DialoguerEditor;
using UnityEngine;

public class DialoguerTextData
{
	public DialoguerTextPhaseType windowType;
	public string text;
	/// <summary>null for a plain text phase.</summary>
	public string[] choices;
	/// <summary>
	/// Run never sets name, so it stays empty in this stub, whereas Dialoguer fills it with the
	/// speaker name of the text phase.
	/// </summary>
	public string name = string.Empty;
	public string metadata = string.Empty;
}

public class DialoguerEvents
{
	public delegate void StartedHandler();
	public delegate void EndedHandler();
	public delegate void TextPhaseHandler(DialoguerTextData data);
	public delegate void MessageEventHandler(string message, string metadata);
	public delegate void WaitCompleteHandler();

	public event StartedHandler onStarted;
	public event EndedHandler onEnded;
	public event TextPhaseHandler onTextPhase;
	public event MessageEventHandler onMessageEvent;
	/// <summary>
	/// This stub has no wait-start or window-close event, while Dialoguer also raises those around
	/// wait phases and closing text windows.
	/// </summary>
	public event WaitCompleteHandler onWaitComplete;

	internal void Started() { if (onStarted != null) onStarted(); }
	internal void Ended() { if (onEnded != null) onEnded(); }
	internal void TextPhase(DialoguerTextData data) { if (onTextPhase != null) onTextPhase(data); }
	internal void Message(string message, string metadata) { if (onMessageEvent != null) onMessageEvent(message, metadata); }
	internal void WaitComplete() { if (onWaitComplete != null) onWaitComplete(); }
}

/// <summary>
/// Starting a dialogue raises onStarted and runs its phases from the first: a text phase raises onTextPhase and
/// waits for ContinueDialogue (a branched one goes where the choice given leads), a wait phase waits seconds or
/// frames (raising onWaitComplete) or for ContinueDialogue, set-variable and conditional phases work on the
/// variables, a send-message phase raises onMessageEvent, and the end phase raises onEnded and calls the callback.
/// </summary>
public static class Dialoguer
{
	public static readonly DialoguerEvents events = new DialoguerEvents();

	static bool loaded;
	static DialoguerGlobalVariables globals = new DialoguerGlobalVariables();
	static DialoguerGlobalVariables locals;
	static List<DialoguerPhase> dialogue;
	static DialoguerPhase current;
	static DialoguerCallback endCallback;
	static DialoguerWaitRunner runner;

	public static bool IsRunning { get { return dialogue != null; } }

	/// <summary>Loads the dialogue data (once) and sets every global variable to its start value.</summary>
	public static void Initialize()
	{
		LoadData();
		globals = new DialoguerGlobalVariables();
		Fill(globals.booleans, DialoguerData.GlobalBooleans, false);
		Fill(globals.floats, DialoguerData.GlobalFloats, 0f);
		Fill(globals.strings, DialoguerData.GlobalStrings, string.Empty);
	}

	static void LoadData()
	{
		if (!loaded)
		{
			DialoguerData.Load();
			loaded = true;
		}
	}

	public static void StartDialogue(int dialogueId)
	{
		StartDialogue(dialogueId, null);
	}

	public static void StartDialogue(int dialogueId, DialoguerCallback callback)
	{
		LoadData();
		List<DialoguerPhase> phases;
		if (!DialoguerData.Dialogues.TryGetValue(dialogueId, out phases))
		{
			Debug.LogWarning("Dialoguer: no dialogue with id " + dialogueId);
			return;
		}
		if (dialogue != null)
		{
			Debug.LogWarning("Dialoguer: a dialogue was still running; it is dropped");
		}
		dialogue = phases;
		locals = new DialoguerGlobalVariables();
		endCallback = callback;
		current = null;
		events.Started();
		Run(0);
	}

	/// <summary>Moves on from a text phase (choice picks the branch of a branched one) or a wait for continue.</summary>
	public static void ContinueDialogue(int choice = 0)
	{
		if (current == null)
		{
			return;
		}
		DialoguerPhase phase = current;
		if (phase.type == DialogueEditorPhaseTypes.BranchedTextPhase)
		{
			Run(phase.nexts[Mathf.Clamp(choice, 0, phase.nexts.Length - 1)]);
		}
		else if (phase.type == DialogueEditorPhaseTypes.TextPhase)
		{
			Run(phase.nexts[0]);
		}
		else if (phase.type == DialogueEditorPhaseTypes.WaitPhase && phase.waitType == DialogueEditorWaitTypes.Continue)
		{
			WaitDone(phase);
		}
	}

	public static void EndDialogue()
	{
		if (dialogue == null)
		{
			return;
		}
		dialogue = null;
		current = null;
		DialoguerCallback callback = endCallback;
		endCallback = null;
		events.Ended();
		if (callback != null)
		{
			callback();
		}
	}

	public static void SetGlobalString(int variableId, string value)
	{
		Set(globals.strings, variableId, value, string.Empty);
	}

	public static string GetGlobalString(int variableId)
	{
		return Get(globals.strings, variableId, string.Empty);
	}

	public static float GetGlobalFloat(int variableId)
	{
		return Get(globals.floats, variableId, 0f);
	}

	/// <summary>The live variables: what the game keeps of it follows later changes.</summary>
	public static object GetGlobalVariablesObject()
	{
		return globals;
	}

	public static void SetGlobalVariablesObject(object variables)
	{
		DialoguerGlobalVariables v = variables as DialoguerGlobalVariables;
		if (v != null)
		{
			globals = v;
		}
	}

	/// <summary>Ends the wait of the given phase, if the dialogue still waits there.</summary>
	internal static void WaitDone(DialoguerPhase phase)
	{
		if (phase == null || current != phase || dialogue == null)
		{
			return;
		}
		current = null;
		events.WaitComplete();
		Run(phase.nexts[0]);
	}

	static void Run(int index)
	{
		current = null;
		for (int steps = 0; dialogue != null; steps++)
		{
			if (index < 0 || index >= dialogue.Count || steps > 10000)
			{
				Debug.LogWarning("Dialoguer: the dialogue went to phase " + index + " and stops");
				EndDialogue();
				return;
			}
			DialoguerPhase phase = dialogue[index];
			switch (phase.type)
			{
				case DialogueEditorPhaseTypes.TextPhase:
				case DialogueEditorPhaseTypes.BranchedTextPhase:
					current = phase;
					DialoguerTextData data = new DialoguerTextData();
					data.windowType = phase.choices == null ? DialoguerTextPhaseType.Text : DialoguerTextPhaseType.BranchedText;
					data.text = phase.text;
					data.choices = phase.choices == null ? null : (string[])phase.choices.Clone();
					data.metadata = phase.metadata;
					events.TextPhase(data);
					return;
				case DialogueEditorPhaseTypes.WaitPhase:
					current = phase;
					if (phase.waitType != DialogueEditorWaitTypes.Continue)
					{
						if (runner == null)
						{
							GameObject go = new GameObject("Dialoguer");
							UnityEngine.Object.DontDestroyOnLoad(go);
							runner = go.AddComponent<DialoguerWaitRunner>();
						}
						runner.Begin(phase);
					}
					return;
				case DialogueEditorPhaseTypes.SetVariablePhase:
					SetVariable(phase);
					index = phase.nexts[0];
					break;
				case DialogueEditorPhaseTypes.ConditionalPhase:
					index = Test(phase) ? phase.nexts[0] : phase.nexts[1];
					break;
				case DialogueEditorPhaseTypes.SendMessagePhase:
					events.Message(phase.text, phase.metadata);
					index = phase.nexts[0];
					break;
				case DialogueEditorPhaseTypes.EndPhase:
					EndDialogue();
					return;
				default:
					index = phase.nexts[0];
					break;
			}
		}
	}

	static DialoguerGlobalVariables Scope(DialoguerPhase phase)
	{
		return phase.scope == VariableEditorScopes.Local ? locals : globals;
	}

	static void SetVariable(DialoguerPhase phase)
	{
		DialoguerGlobalVariables vars = Scope(phase);
		int id = phase.variable;
		if (phase.variableType == VariableEditorTypes.Boolean)
		{
			bool old = Get(vars.booleans, id, false);
			Set(vars.booleans, id, phase.setEquation == VariableEditorSetEquation.Toggle ? !old : bool.Parse(phase.text), false);
		}
		else if (phase.variableType == VariableEditorTypes.Float)
		{
			float old = Get(vars.floats, id, 0f), v = float.Parse(phase.text, CultureInfo.InvariantCulture);
			switch (phase.setEquation)
			{
				case VariableEditorSetEquation.Add: v = old + v; break;
				case VariableEditorSetEquation.Subtract: v = old - v; break;
				case VariableEditorSetEquation.Multiply: v = old * v; break;
				case VariableEditorSetEquation.Divide: v = old / v; break;
			}
			Set(vars.floats, id, v, 0f);
		}
		else
		{
			string old = Get(vars.strings, id, string.Empty);
			Set(vars.strings, id, phase.setEquation == VariableEditorSetEquation.Add ? old + phase.text : phase.text, string.Empty);
		}
	}

	static bool Test(DialoguerPhase phase)
	{
		DialoguerGlobalVariables vars = Scope(phase);
		int c;
		if (phase.variableType == VariableEditorTypes.Boolean)
		{
			c = Get(vars.booleans, phase.variable, false).CompareTo(bool.Parse(phase.text));
		}
		else if (phase.variableType == VariableEditorTypes.Float)
		{
			c = Get(vars.floats, phase.variable, 0f).CompareTo(float.Parse(phase.text, CultureInfo.InvariantCulture));
		}
		else
		{
			c = string.CompareOrdinal(Get(vars.strings, phase.variable, string.Empty), phase.text);
		}
		switch (phase.getEquation)
		{
			case VariableEditorGetEquation.NotEquals: return c != 0;
			case VariableEditorGetEquation.GreaterThan: return c > 0;
			case VariableEditorGetEquation.LessThan: return c < 0;
			case VariableEditorGetEquation.EqualOrGreaterThan: return c >= 0;
			case VariableEditorGetEquation.EqualOrLessThan: return c <= 0;
			default: return c == 0;
		}
	}

	static void Fill<T>(List<T> list, int count, T value)
	{
		while (list.Count < count)
		{
			list.Add(value);
		}
	}

	static T Get<T>(List<T> list, int id, T fallback)
	{
		return id >= 0 && id < list.Count ? list[id] : fallback;
	}

	/// <summary>A variable past the end of the list is made, with the ones before it at their start value.</summary>
	static void Set<T>(List<T> list, int id, T value, T fallback)
	{
		if (id < 0)
		{
			return;
		}
		Fill(list, id + 1, fallback);
		list[id] = value;
	}
}

/// <summary>Counts down a wait phase over the engine's frames.</summary>
public class DialoguerWaitRunner : MonoBehaviour
{
	DialoguerPhase phase;
	float left;

	internal void Begin(DialoguerPhase waitPhase)
	{
		phase = waitPhase;
		left = waitPhase.waitAmount;
	}

	void Update()
	{
		if (phase == null)
		{
			return;
		}
		left -= phase.waitType == DialogueEditorWaitTypes.Frames ? 1f : Time.deltaTime;
		if (left <= 0f)
		{
			DialoguerPhase done = phase;
			phase = null;
			Dialoguer.WaitDone(done);
		}
	}
}
