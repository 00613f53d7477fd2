/// <summary>
/// The four kinds of shopper. LevelController picks caps, glasses and textures by kind.
/// </summary>
public enum Person
{
    Man,
    Woman,
    FatMan,
    FatWoman
}
