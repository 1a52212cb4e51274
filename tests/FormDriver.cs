using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Plays the user at a dialog the plug-in shows modally: once a form of the given type is shown,
/// the action runs on its message loop.
/// </summary>
static class FormDriver
{
    public static void When<T>(Action<T> act) where T : Form
    {
        When(form => form is T, form => act((T)form));
    }

    /// <summary>Acts once a form that matches is shown (Mono shows common dialogs and message boxes as forms).</summary>
    public static void When(Func<Form, bool> match, Action<Form> act)
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
            if (form == null)
                return;
            timer.Dispose();
            act(form);
        };
        timer.Start();
    }

    /// <summary>Answers the next message box; text, when given, receives its message.</summary>
    public static void Answer(DialogResult answer, Action<string> text = null)
    {
        When(f => f.GetType().Name == "MessageBoxForm", box =>
        {
            text?.Invoke(Field<string>(box, "msgbox_text"));
            box.DialogResult = answer;
        });
    }

    /// <summary>Types the path into the next file dialog and confirms it.</summary>
    public static void ChooseFile(string path)
    {
        When(f => f.GetType().Name == "DialogForm", f =>
        {
            var dialog = Field<FileDialog>(f, "owner");
            Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
            Field<Button>(dialog, "openSaveButton").PerformClick();
        });
    }

    /// <summary>A control of the form, by its name.</summary>
    public static T Control<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true)[0];
    }

    /// <summary>A member the form keeps to itself (its controls, menu items, state).</summary>
    public static T Field<T>(object owner, string name)
    {
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null)
                return (T)field.GetValue(owner);
        }
        throw new MissingFieldException(owner.GetType().Name, name);
    }
}
