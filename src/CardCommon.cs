/*
 * Holds the shared numbers of the card game: board layout sizes, move timing, card type codes,
 * obstacle ids with their alias names, key colours and card rank values. Card classes such as
 * BombCard and BrushCard store an obstacle id from here in m_type.
 */
using UnityEngine;

public class CardCommon {
    /// <summary>
    /// These are mutable static fields, not const, so any code can change them at run time and they
    /// can't serve as switch case labels. The obstacle ids below are const and can.
    /// </summary>
    public static int START_POS_X = 105;
    public static int START_POS_Y = 135;
    public static int CARD_WIDTH = 62;
    public static int CARD_HEIGHT = 94;
    public static int CARD_SPACE_WIDTH = 12;
    public static int CARD_SPACE_HEIGHT =10;
    
    public static float CARD_MOVE_TIME = 0.3f;
    
    /// <summary>
    /// Type codes start at 257, while obstacle ids run from 1 to 19 and from 144 to 146, so no type
    /// code equals an obstacle id.
    /// </summary>
    public static int TYPE_NORMAL_CARD = 257;
    public static int TYPE_SHUFFLE_CARD = 258;
    public static int TYPE_JOKER_CARD = 259;
    public static int TYPE_HOLD_CARD = 260;
    
    /// <summary>
    /// Const values are compiled into the code that uses them, so changing an id requires
    /// rebuilding every assembly that refers to it.
    /// </summary>
    public const int OBSTACLE_LOCK_CARD = 1;
    public const int OBSTACLE_KEY_CARD = 2;
    public const int OBSTACLE_LIFE_CARD = 3;
    public const int OBSTACLE_COMBO_CARD = 4;
    public const int OBSTACLE_CHANGE_CARD = 5;
    public const int OBSTACLE_MUMMY_CARD = 6;
    public const int OBSTACLE_JOKER_CARD = 7;
    public const int OBSTACLE_BOMB_CARD = 8;
    public const int OBSTACLE_GOLD_CARD = 9;
    public const int OBSTACLE_TURN_CARD = 10;
    public const int OBSTACLE_RANDOM_CARD = 11;
    public const int OBSTACLE_BRUSH_CARD = 12;
    public const int OBSTACLE_CHANGEREVERSE_CARD = 13;
    public const int OBSTACLE_PLUS_CARD = 14;
    public const int OBSTACLE_DOUBLE_LOCK_CARD = 15;
    public const int OBSTACLE_CARPET_CARD = 16;
    public const int OBSTACLE_INVERT_CARD=17;
    public const int OBSTACLE_KNIFE_CARD = 18;
    public const int OBSTACLE_HAT_CARD = 19;

    public const int OBSTACLE_HALLOWEEN_CARD = 144;
    public const int OBSTACLE_THANKS_CARD = 145;
    public const int OBSTACLE_PATRICK_CARD = 146;

    /// <summary>
    /// The same ids under the names the card and map code use.
    /// </summary>
    public const int OBSTACLE_LOCK = OBSTACLE_LOCK_CARD, OBSTACLE_KEY = OBSTACLE_KEY_CARD, OBSTACLE_TWIN = OBSTACLE_LIFE_CARD;
    /// <summary>
    /// Several aliases share a value. OBSTACLE_TWIN and OBSTACLE_MULTI_LIFE_CARD are both 3, and
    /// OBSTACLE_MULTI_COMBO_CARD and OBSTACLE_ROCK are both 4, so two aliases of one id can't both
    /// be case labels in a single switch.
    /// </summary>
    public const int OBSTACLE_MULTI_LIFE_CARD = OBSTACLE_LIFE_CARD, OBSTACLE_MULTI_COMBO_CARD = OBSTACLE_COMBO_CARD, OBSTACLE_ROCK = OBSTACLE_COMBO_CARD;
    public const int OBSTACLE_SUNFLOWER = OBSTACLE_CHANGE_CARD, OBSTACLE_SHIELD = OBSTACLE_MUMMY_CARD, OBSTACLE_JOKER = OBSTACLE_JOKER_CARD;
    public const int OBSTACLE_BOMB = OBSTACLE_BOMB_CARD, OBSTACLE_COUNT = OBSTACLE_TURN_CARD, OBSTACLE_RANDOM = OBSTACLE_RANDOM_CARD;
    public const int OBSTACLE_BRUSH = OBSTACLE_BRUSH_CARD, OBSTACLE_BRUSH_UP_CARD = OBSTACLE_BRUSH_CARD;
    public const int OBSTACLE_CHANGEREVERSE = OBSTACLE_CHANGEREVERSE_CARD, OBSTACLE_CHANGE_REVERSE_CARD = OBSTACLE_CHANGEREVERSE_CARD;
    public const int OBSTACLE_PLUSMOVE = OBSTACLE_PLUS_CARD, OBSTACLE_LOCK_2 = OBSTACLE_DOUBLE_LOCK_CARD, OBSTACLE_CARPET = OBSTACLE_CARPET_CARD;
    /// <summary>
    /// OBSTACLE_CHANGE is 17, the invert id. It is not OBSTACLE_CHANGE_CARD (5), whose alias is
    /// OBSTACLE_SUNFLOWER.
    /// </summary>
    public const int OBSTACLE_CHANGE = OBSTACLE_INVERT_CARD, OBSTACLE_KNIFE = OBSTACLE_KNIFE_CARD, OBSTACLE_HAT = OBSTACLE_HAT_CARD;
    public const int OBSTACLE_EVENT_HALLOWEEN_CARD = OBSTACLE_HALLOWEEN_CARD, OBSTACLE_EVENT_THANKS_CARD = OBSTACLE_THANKS_CARD, OBSTACLE_EVENT_PATRICK_CARD = OBSTACLE_PATRICK_CARD;
    /// <summary>
    /// Key colours, as the map's obstacle data of a lock or key card gives them.
    /// </summary>
    public const int KEY1 = 1, KEY2 = 2, KEY3 = 3, KEY4 = 4, KEY5 = 5;
    

    /// <summary>
    /// Rank values 1 to 13 match their names. The joker takes 14, next after thirteen, and the
    /// random value 99 sits apart from every rank.
    /// </summary>
    public static int CARD_NUMBER_ONE = 1;
    public static int CARD_NUMBER_TWO = 2;
    public static int CARD_NUMBER_THREE = 3;
    public static int CARD_NUMBER_FOUR = 4;
    public static int CARD_NUMBER_FIVE = 5;
    public static int CARD_NUMBER_SIX = 6;
    public static int CARD_NUMBER_SEVEN = 7;
    public static int CARD_NUMBER_EIGHT = 8;
    public static int CARD_NUMBER_NINE = 9;
    public static int CARD_NUMBER_TEN = 10;
    public static int CARD_NUMBER_ELEVEN = 11;
    public static int CARD_NUMBER_TWELVE = 12;
    public static int CARD_NUMBER_THIRTEEN = 13;
    public static int CARD_NUMBER_JOKER = 14;
    public static int CARD_NUMBER_RANDOM = 99;

    public static int CARD_Y_MAX = 8;
    /// <summary>
    /// EMPTY is 0, a value that no obstacle id, type code or rank above uses.
    /// </summary>
    public static int EMPTY = 0;
}
