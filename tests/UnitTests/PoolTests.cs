/*
 * Tests the pool's node handling. ActiveNodes yields nodes in the order they were taken, and the
 * pool keeps giving nodes past the constructor's 2. A node returned while ActiveNodes is being
 * walked does not skip the rest. A returned node is the next one handed out, and Clear leaves
 * nothing active.
 */
using System.Linq;
using FarmFury;
using Xunit;

namespace UnitTests
{
    public class PoolTests
    {
        class Item
        {
            public int V;
        }

        /// <summary>
        /// Lists each active node's V in enumeration order, so a whole pool can be compared with
        /// one expected array.
        /// </summary>
        static int[] Values(Pool<Item> pool)
        {
            return pool.ActiveNodes.Select(n => n.Item.V).ToArray();
        }

        [Fact]
        public void GivesOldestFirstGrowsAndReturnsWhileWalking()
        {
            Pool<Item> pool = new Pool<Item>(2);
            for (int i = 0; i < 5; ++i)
                pool.Get().Item.V = i;
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Values(pool));

            int visited = 0;
            foreach (Pool<Item>.Node node in pool.ActiveNodes)
            {
                visited++;
                if (node.Item.V % 2 == 0)
                    pool.Return(node);
            }
            Assert.Equal(5, visited);
            Assert.Equal(2, pool.ActiveCount);
            Assert.Equal(new[] { 1, 3 }, Values(pool));
        }

        [Fact]
        public void ReusesReturnedNodesAndClears()
        {
            Pool<Item> pool = new Pool<Item>(1);
            Pool<Item>.Node first = pool.Get();
            pool.Return(first);
            Assert.Same(first, pool.Get());

            pool.Get();
            pool.Clear();
            Assert.Equal(0, pool.ActiveCount);
            Assert.Empty(pool.ActiveNodes);
        }
    }
}
