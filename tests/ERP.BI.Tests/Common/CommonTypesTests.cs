/*
 * Checks BIConnectionInfo's parsing of an OLE DB connection string and its LanguageID default,
 * BinaryTree's join and split, IntegerComparer's singleton and its results, and that a
 * CommandQueue clone is a distinct, empty object.
 */
using System;
using System.Collections;
using Kingdee.ERP.BI.Common;
using Xunit;

namespace ERP.BI.Tests.Common
{
    public class CommonTypesTests
    {
        [Fact]
        public void ConnectionInfoParsesServerAndDatabase()
        {
            BIConnectionInfo info = new BIConnectionInfo();
            // Data Source is quoted and Password holds a second '=', so the parse must strip the
            // quotes and must not trip on the extra '='.
            info.ConnectionString = "Provider=SQLOLEDB;Data Source='dw-server';Initial Catalog=Warehouse;Password=a=b";

            Assert.Equal("dw-server", info.DWServer);
            Assert.Equal("Warehouse", info.DWDataBase);
            // LanguageID gives "zh-chs" until it is set.
            Assert.Equal("zh-chs", info.LanguageID);
            info.LanguageID = "en";
            Assert.Equal("en", info.LanguageID);

            BIConnectionInfo bare = new BIConnectionInfo();
            // With neither Data Source nor Initial Catalog present, both properties give an empty
            // string, not null.
            bare.ConnectionString = "Password=a=b;Provider=SQLOLEDB";
            Assert.Equal("", bare.DWServer);
            Assert.Equal("", bare.DWDataBase);
        }

        [Fact]
        public void MakeTreeJoinsSubtreesAndBreakTreeHandsThemBack()
        {
            BinaryTree leaf = new BinaryTree();
            leaf.Root = new BinaryTree.BinaryTreeNode("leaf");
            BinaryTree tree = new BinaryTree();

            tree.MakeTree("root", leaf, new BinaryTree());
            Assert.False(tree.IsEmpty());

            BinaryTree left = new BinaryTree(), right = new BinaryTree();
            object element;
            // BreakTree empties the tree, returns the root element and moves the subtrees into
            // left and right, so only left, holding "leaf", is non-empty.
            tree.BreakTree(out element, left, right);
            Assert.Equal("root", element);
            Assert.True(tree.IsEmpty());
            Assert.False(left.IsEmpty());
            Assert.True(right.IsEmpty());

            BinaryTree leafLeft = new BinaryTree(), leafRight = new BinaryTree();
            left.BreakTree(out element, leafLeft, leafRight);
            Assert.Equal("leaf", element);
            Assert.True(leafLeft.IsEmpty() && leafRight.IsEmpty() && left.IsEmpty());
            // Breaking an empty tree throws exactly System.Exception, since Assert.Throws rejects
            // derived types.
            Assert.Throws<Exception>(() => left.BreakTree(out element, leafLeft, leafRight));
        }

        [Fact]
        public void IntegerComparerOrdersBoxedInts()
        {
            IComparer comparer = IntegerComparer.Instance;
            Assert.Same(comparer, IntegerComparer.Instance);
            Assert.Equal(0, comparer.Compare(4, 4));
            // The results are exactly 1, 0 and -1, not just their signs.
            Assert.Equal(1, comparer.Compare(5, 4));
            Assert.Equal(-1, comparer.Compare(-5, 4));
            // A boxed long is not accepted even against an int, so only boxed Int32 values
            // compare.
            Assert.Throws<InvalidCastException>(() => comparer.Compare(5L, 4));
        }

        private class Command : ICommand
        {
            public void Excute() { }
        }

        [Fact]
        public void CommandQueueClonesItsContents()
        {
            CommandQueue queue = new CommandQueue();
            CommandQueue clone = queue.Clone();

            Assert.NotSame(queue, clone);
            Assert.False(clone.Contains(new Command()));
            Assert.Empty(clone);
        }
    }
}
