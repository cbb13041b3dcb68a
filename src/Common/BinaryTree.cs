using System;

namespace Kingdee.ERP.BI.Common
{
	/// <summary>
	/// 二叉树类
	/// 结点定义为BinaryTreeNode
	/// </summary>
	public class BinaryTree
	{
		/// <summary>
		/// 二叉树结点
		/// </summary>
		public class BinaryTreeNode
		{
			/// <summary>
			/// 无参数构造函数
			/// </summary>
			public BinaryTreeNode(){}

			/// <summary>
			/// 带初始值的构造函数
			/// </summary>
			/// <param name="e">数值</param>
			public BinaryTreeNode(object e)
			{
				// Leaf node with no children.
				m_data = e;
				m_leftChild = null;
				m_rightChild  = null;
			}

			/// <summary>
			/// 带左右子树的构造函数
			/// </summary>
			/// <param name="e">数值</param>
			/// <param name="l">左子树</param>
			/// <param name="r">右子树</param>
			public BinaryTreeNode(object e,BinaryTreeNode l,BinaryTreeNode r)
			{
				m_data = e;
				m_leftChild = l;
				m_rightChild = r;
			}

			/// <summary>
			/// 访问结点的操作（未实现）
			/// </summary>
			private void Visit()
			{
			}

			/// <summary>
			/// 中序遍历
			/// </summary>
			/// <param name="node">需要遍历的结点</param>
			private void InOrder(BinaryTreeNode node)
			{
				// Visit does not take the node, so each traversal only follows the recursion order
				// and has no effect on data.
				if(node != null)
				{
					InOrder(node.m_leftChild);
					Visit();
					InOrder(node.m_rightChild);

				}
			}

			/// <summary>
			/// 先序遍历
			/// </summary>
			/// <param name="node">需要遍历的结点</param>
			private void PreOrder(BinaryTreeNode node)
			{
				if(node != null)
				{
					Visit();
					PreOrder(node.m_leftChild);
					PreOrder(node.m_rightChild);
				}
			}

			/// <summary>
			/// 后序遍历
			/// </summary>
			/// <param name="node">需要遍历的结点</param>
			private void PostOrder(BinaryTreeNode node)
			{
				if(node != null)
				{
					PostOrder(node.m_leftChild);
					PostOrder(node.m_rightChild);
					Visit();
				}
			}

			/// <summary>
			/// 宽度优先遍历
			/// </summary>
			/// <param name="node">需要遍历的结点</param>
			private void LevelOrder(BinaryTreeNode node)
			{
			}

			/// <summary>
			/// 数据
			/// </summary>
			internal object m_data;
			/// <summary>
			/// 左儿子
			/// </summary>
			internal BinaryTreeNode m_leftChild;
			/// <summary>
			/// 右儿子
			/// </summary>
			internal BinaryTreeNode m_rightChild;
		}

		/// <summary>
		/// 根结点
		/// </summary>
		private BinaryTreeNode m_root;

		/// <summary>
		/// 二叉树构造函数
		/// </summary>
		public BinaryTree()
		{
			// A new tree is empty until Root is assigned.
			m_root = null;
		}

		/// <summary>
		/// 判断二叉树是否为空
		/// </summary>
		/// <returns>为空返回true</returns>
		public bool IsEmpty()
		{
			return m_root == null;
		}

		/// <summary>
		/// 将二叉树根设置为根结点
		/// </summary>
		public BinaryTreeNode Root
		{
			// Root can be set but not read, so a node is only reachable by code that keeps its own
			// reference.
			set
			{
				m_root = value;
			}
		}

		/// <summary>
		/// 将e、left、right生成二叉树
		/// </summary>
		/// <param name="element">新二叉树的根结点的数据</param>
		/// <param name="left">新二叉树左子树</param>
		/// <param name="right">新二叉树右子树</param>
		public void MakeTree(object element,BinaryTree left,BinaryTree right)
		{
			m_root = new BinaryTreeNode(element, left.m_root, right.m_root);
		}

		/// <summary>
		/// 将树分解
		/// </summary>
		/// <param name="element">根结点的数据值</param>
		/// <param name="left">根结点的左子树</param>
		/// <param name="right">根结点的右子树</param>
		public void BreakTree(out object element, BinaryTree left,BinaryTree right)
		{
			// An empty tree throws before anything is detached.
			if(m_root == null)
				throw new Exception("Root is empty.");
			// element receives the root's data, left and right the root's two subtrees, and this
			// tree becomes empty.
			element = m_root.m_data;
			left.m_root = m_root.m_leftChild;
			right.m_root = m_root.m_rightChild;
			m_root = null;
		}
	}
}
