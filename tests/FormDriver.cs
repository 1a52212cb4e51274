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
        var timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
            if (form == null)
                return;
            timer.Dispose();
            act(form);
        };
        timer.Start();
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
