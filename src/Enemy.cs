/// <summary>
/// An enemy: a LivingThing that adds no members of its own.
/// </summary>
public class Enemy : LivingThing {
}
