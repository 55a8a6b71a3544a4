/*
 * Plain data holder pairing a booster's name and description with a value and its Types kind.
 */
namespace BRITEVEX.Map
{
    public class BoosterContainer
    {
        public string name;
        public string des;
        public int value;
        public Types type;
    }
}
