// Stand-in for a native-dialog plug-in (DialogManager): the device's own dialog. A shown dialog waits for the
// host's answer (HasPendingDialog, PendingMessage, PendingButtons, Answer); dialogs shown meanwhile wait in turn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager
{
	class Dialog
	{
		public string message;
		public string[] buttons;
		public Action<int> answered;
	}

	static DialogManager _instance;
	static DialogManager() { Host.Resetting += () => _instance = null; }
	readonly Queue<Dialog> _dialogs = new Queue<Dialog>();
	string _decideLabel = "Yes", _cancelLabel = "No";

	public static DialogManager Instance { get { return _instance ?? (_instance = new DialogManager()); } }

	/// <summary>The labels of the select dialog's buttons; close labels the plug-in's one-button dialog, which the
	/// scripts do not open.</summary>
	public void SetLabel(string decide, string cancel, string close)
	{
		_decideLabel = decide;
		_cancelLabel = cancel;
	}

	/// <summary>A yes/no dialog; the callback gets true for the decide button.</summary>
	public void ShowSelectDialog(string msg, Action<bool> del)
	{
		Show(msg, new[] { _decideLabel, _cancelLabel }, button => { if (del != null) del(button == 0); });
	}

	internal void Show(string message, string[] buttons, Action<int> answered)
	{
		_dialogs.Enqueue(new Dialog { message = message, buttons = buttons, answered = answered });
		Debug.Log("[Dialog] " + message + " [" + string.Join(" | ", buttons) + "]");
	}

	// ---- host side ----

	public bool HasPendingDialog { get { return _dialogs.Count > 0; } }
	/// <summary>The text of the dialog on screen, or null.</summary>
	public string PendingMessage { get { return HasPendingDialog ? _dialogs.Peek().message : null; } }
	/// <summary>The labels of its buttons, in order (for a select dialog: decide, cancel).</summary>
	public string[] PendingButtons { get { return HasPendingDialog ? (string[])_dialogs.Peek().buttons.Clone() : new string[0]; } }

	/// <summary>Presses button number `button` (0 = the first, "yes") of the dialog on screen.</summary>
	public void Answer(int button)
	{
		if (!HasPendingDialog) throw new InvalidOperationException("No dialog is shown");
		Dialog dialog = _dialogs.Peek();
		if (button < 0 || button >= dialog.buttons.Length) throw new ArgumentOutOfRangeException("button");
		_dialogs.Dequeue();
		Debug.Log("[Dialog] answered: " + dialog.buttons[button]);
		if (dialog.answered == null) return;
		try { dialog.answered(button); }
		catch (Exception e) { Debug.LogException(e); }
	}
}
