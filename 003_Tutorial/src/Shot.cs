using System.Collections.Generic;

/// <summary>
/// One shot of an attack: the bullets it fires at once (a shotgun fires several), each with the
/// impact it has where it lands.
/// </summary>
public sealed class Shot
{
    public Shot(ShotIdentity id, IList<Bullet> bullets)
    {
        AssertUtils.NotNull(id, "id");
        AssertUtils.NotNull(bullets, "bullets");

        Id = id;
        Bullets = bullets;
    }

    public ShotIdentity Id { get; private set; }

    public IList<Bullet> Bullets { get; private set; }
}
