/// <summary>
/// Two-way answer of a dialog: Yes is 0 and No is 1.
/// </summary>
public enum DialogResult
{
    Yes,
    No
}
