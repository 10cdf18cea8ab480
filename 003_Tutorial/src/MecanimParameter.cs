using UnityEngine;

/// <summary>
/// A parameter of the soldiers' animator controllers (a trigger, a float or a curve): its name and
/// the hash the animator knows it by. It stands for its hash where an int is wanted.
/// </summary>
public sealed class MecanimParameter
{
    public MecanimParameter(string name)
    {
        AssertUtils.NotEmpty(name, "name");

        Name = name;
        Hash = Animator.StringToHash(name);
    }

    public string Name { get; private set; }

    public int Hash { get; private set; }

    public static implicit operator int(MecanimParameter parameter)
    {
        return parameter.Hash;
    }

    public override string ToString()
    {
        return Name;
    }
}
