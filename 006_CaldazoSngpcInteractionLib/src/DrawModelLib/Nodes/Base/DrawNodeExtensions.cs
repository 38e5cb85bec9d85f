/*
 * Fluent helpers for building node trees: each returns the node it was given, typed as the
 * caller's subclass, so attach and configure calls can be chained.
 */
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using System;
using System.Linq;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base
{
    public static class DrawNodeExtensions
    {
        public static TDrawNode AppendTo<TDrawNode>(this TDrawNode childNode, DrawNode parentNode)
        where TDrawNode : DrawNode
        {
            parentNode.Add(childNode);
            return childNode;
        }

        public static TDrawNode LastChildOfType<TDrawNode>(this DrawNode node) where TDrawNode : DrawNode
        {
            // Scans only this node's direct children and returns null when none has that type.
            return node.OfType<TDrawNode>().LastOrDefault();
        }

        public static TDrawNode Apply<TDrawNode>(this TDrawNode childNode, Action<TDrawNode> action)
        where TDrawNode : DrawNode
        {
            action(childNode);
            return childNode;
        }
    }
}
