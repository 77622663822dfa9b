/// <summary>
/// Names of the sprites that show words.
/// </summary>
public class WordConfig
{
    // Deck ranks 1 to 5.
    public static readonly string[] DECK_RANK_SPRITE_NAMES = { "deck_rank_1", "deck_rank_2", "deck_rank_3", "deck_rank_4", "deck_rank_5" };
}
