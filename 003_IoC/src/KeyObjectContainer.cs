/*
 * Memoizes the result of an expression for the most recent key only, recomputing when a different
 * key arrives.
 */
using System;
using System.Linq.Expressions;

namespace IoC
{
    public class KeyObjectContainer<TKey, TObject>
    {
        #region Instance variables
        private TObject _object;
        private TKey _key;
        private bool _hasObject;
        /// <summary>
        /// Kept as an expression tree and compiled on each recomputation, not once.
        /// </summary>
        private readonly Expression<Func<TKey, TObject>> _expression;
        #endregion

        #region Constructor

        public KeyObjectContainer(Expression<Func<TKey, TObject>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            _expression = expression;
        }

        #endregion

        #region Instance methods

        /// <summary>
        /// Get the new object, either in the first time or when the key is changed.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public TObject Get(TKey key)
        {
            // _hasObject lets a default key hit the cache after the first call. E.g. Get(1)
            // computes, Get(1) reuses, Get(2) recomputes, then Get(1) recomputes again.
            if (!_hasObject || !Equals(key, _key))
            {
                _key = key;
                _object = _expression.Compile().Invoke(key);
                _hasObject = true;
            }
            return _object;
        }

        /// <summary>
        /// Resets to the unfilled state, so the next Get computes regardless of key.
        /// </summary>
        public void Free()
        {
            _object = default(TObject);
            _key = default(TKey);
            _hasObject = false;
        }

        #endregion
    }
}
