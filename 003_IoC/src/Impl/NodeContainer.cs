/*
 * Map from dependency type to injection node, backed by a synchronized Hashtable so single reads
 * and writes can come from several threads.
 */
using System;
using System.Collections;
using IoC.Interfaces;

namespace IoC.Impl
{
    public class NodeContainer : INodeContainer
    {
        private readonly Hashtable _nodeMap = Hashtable.Synchronized(new Hashtable());

        public void SetNode(Type type, IInjectionNode value)
        {
            _nodeMap[type] = value;
        }

        public IInjectionNode GetNode(Type type)
        {
            return _nodeMap[type] as IInjectionNode;
        }

        public Boolean ExistsKey(Type type)
        {
            return _nodeMap.ContainsKey(type);
        }

        public void Move(Type oldType, Type newType)
        {
            // Locking SyncRoot keeps the remove and re-add atomic; if oldType has no entry,
            // newType ends up mapped to null.
            lock (_nodeMap.SyncRoot)
            {
                var node = (IInjectionNode) _nodeMap[oldType];
                _nodeMap.Remove(oldType);
                _nodeMap[newType] = node;
            }
        }
    }
}
