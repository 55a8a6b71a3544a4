/*
 * Holds the list of spawn entries that make up one checkpoint.
 */
using System.Collections.Generic;

namespace BRITEVEX.Battle
{
    public class CheckPointInfomation
    {
        public List<SpawnInfomation> spawnCheckPoint = new List<SpawnInfomation>();
    }
}
