using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder {
    /// <summary>
    /// Represents a set of policies that can be applied to a <see cref="BuilderContext"/> as it is being constructed.
    /// </summary>
    /// <seealso cref="IBuilderPolicy"/>
    /// <seealso cref="IBuilderStrategy"/>
    /// <seealso cref="BuilderContext"/>
    public class PolicyList {
        /// <summary>
        /// Each entry is stored under a BuilderPolicyKey built from policy interface, target type
        /// and id. There is one policy per key, and a later Set replaces the earlier one.
        /// </summary>
        private Dictionary<BuilderPolicyKey, IBuilderPolicy> policies = new Dictionary<BuilderPolicyKey, IBuilderPolicy>();
        /// <summary>
        /// Every read and write of policies holds this lock, so one list can be shared across
        /// threads.
        /// </summary>
        private object lockObject = new object();
        
        #region constructor and Count property
        
        /// <summary>
        /// Create a new <see cref="PolicyList"/>, copying the policies of the given lists.
        /// </summary>
        public PolicyList(params PolicyList[] policiesToCopy) {
            // A null params array copies nothing. A null entry inside it is skipped by
            // AddPolicies.
            if(policiesToCopy != null) {
                // Lists are copied in the order given, so for the same key a later list overwrites
                // an earlier one.
                foreach(PolicyList policyList in policiesToCopy) {
                    AddPolicies(policyList);
                }                
            }      
        }
        #endregion

        /// <summary>
        /// Retrieve the count of policies for this list.
        /// </summary>
        public int Count {
            // Taken under the lock so the count is never read while another thread is changing the
            // dictionary.
            get { lock(lockObject) return policies.Count; }
        }
        
        /// <summary>
        /// Copy the policies from one PolicyList into this PolicyList.
        /// </summary>
        /// <param name="policiesToCopy"></param>
        public void AddPolicies(PolicyList policiesToCopy) {
            // Only this list's lock is held here. Policy references are copied; the policy objects
            // are not.
            lock(lockObject) {
                if(policiesToCopy != null) {
                    foreach(KeyValuePair<BuilderPolicyKey, IBuilderPolicy> pair in policiesToCopy.policies) {
                        // The indexer is used rather than Add, so a duplicate key overwrites
                        // instead of throwing.
                        policies[pair.Key] = pair.Value;
                    }
                }
            }
        }

        #region Clear methods

        /// <summary>
        /// Clears any policies for the given policy interface, type, and id as set in the list.
        /// </summary>
        /// <typeparam name="TPolicyInterface">Type uses to identify the interface the policy encapsulates.</typeparam>
        /// <param name="typePolicyAppliesTo">Type object (usually <seealso cref="System.Type"/>) used to identify the underlying type of the object the policy applies to.</param>
        /// <param name="idPolicyAppliesTo">String used to identify the policy for retrieval.</param>
        public void Clear<TPolicyInterface>(Type typePolicyAppliesTo, string idPolicyAppliesTo) {
            Clear(typeof(TPolicyInterface), typePolicyAppliesTo, idPolicyAppliesTo);
        }

        /// <summary>
        /// Clears any policies for the given policy interface, type, and id as set in the list.
        /// </summary>
        /// <param name="policyInterface">Type used to identify the interface the policy encapsulates.</param>
        /// <param name="typePolicyAppliesTo">Type object (usually <seealso cref="System.Type"/>) used to identify the underlying type of the object the policy applies to.</param>
        /// <param name="idPolicyAppliesTo">String used to identify the policy for retrieval.</param>
        public void Clear(Type policyInterface, Type typePolicyAppliesTo, string idPolicyAppliesTo) {
            lock(lockObject) {
                // Removing a key that is absent does nothing. Only the exact key is removed; the
                // default entry for the same interface stays and will still be returned by Get.
                policies.Remove(new BuilderPolicyKey(policyInterface, typePolicyAppliesTo, idPolicyAppliesTo));
            }
        }

        /// <summary>
        /// Clears all policies from this PolicyList.
        /// </summary>
        public void ClearAll() {
            lock(lockObject) {
                policies.Clear();
            }
        }

        /// <summary>
        /// Clears any policies for the given policy interface with a <see langword="null"/> Type and <see langword="null"/> id (those policies that would
        /// only be returned with a call to Get() with the same parameters).
        /// </summary>
        /// <typeparam name="TPolicyInterface">Type uses to identify the interface the policy encapsulates.</typeparam>
        public void ClearDefault<TPolicyInterface>() {
            ClearDefault(typeof(TPolicyInterface));
        }

        /// <summary>
        /// Clears any policies for the given policy interface with a <see langword="null"/> Type and <see langword="null"/> id (those policies that would
        /// only be returned with a call to Get() with the same parameters).
        /// </summary>
        /// <param name="policyInterface">Type used to identify the interface the policy encapsulates.</param>
        public void ClearDefault(Type policyInterface) {
            // The default entry is the one keyed by the interface with a null type and a null id.
            Clear(policyInterface, null, null);
        }
        #endregion

        #region Get methods        
        /// <summary>
        /// Retrieve the policy that implements the specified policy interface that applies to the give types and id.
        /// </summary>
        /// <typeparam name="TPolicyInterface">Type uses to identify the interface the policy encapsulates.</typeparam>
        /// <param name="typePolicyAppliesTo">Type object (usually <seealso cref="System.Type"/>) used to identify the underlying type of the object the policy applies to.</param>
        /// <param name="idPolicyAppliesTo">String used to identify the policy for retrieval.</param>
        /// <returns>Policy that matches the desired criteria, or null if no matches are found.</returns>
        public TPolicyInterface Get<TPolicyInterface>(Type typePolicyAppliesTo, string idPolicyAppliesTo) where TPolicyInterface : IBuilderPolicy {
            // Returns null when neither an exact nor a default entry exists. The non-generic Set
            // accepts any policy under any interface key, so this cast can throw
            // InvalidCastException.
            return (TPolicyInterface) Get(typeof(TPolicyInterface), typePolicyAppliesTo, idPolicyAppliesTo);
        }

        /// <summary>
        /// Retrieve the policy that implements the specified policy interface that applies to the give types and id.
        /// </summary>
        /// <param name="policyInterface">Type used to identify the interface the policy encapsulates.</param>
        /// <param name="typePolicyAppliesTo">Type object (usually <seealso cref="System.Type"/>) used to identify the underlying type of the object the policy applies to.</param>
        /// <param name="idPolicyAppliesTo">String used to identify the policy for retrieval.</param>
        /// <returns>Policy that matches the desired criteria, or null if no matches are found.</returns>
        public IBuilderPolicy Get(Type policyInterface, Type typePolicyAppliesTo, string idPolicyAppliesTo) {
            // The key is built outside the lock because only the dictionary access needs guarding.
            BuilderPolicyKey key = new BuilderPolicyKey(policyInterface, typePolicyAppliesTo, idPolicyAppliesTo);

            lock(lockObject) {
                IBuilderPolicy policy; 
                // Check for an exact match first.
                if (policies.TryGetValue(key, out policy))
                    return policy;

                // Fallback: with no exact entry, Get(IFoo, typeof(Bar), "x") returns whatever
                // SetDefault<IFoo> stored. No partial match, such as the type with a null id, is
                // tried.
                BuilderPolicyKey defaultKey = new BuilderPolicyKey(policyInterface, null, null);
                if(policies.TryGetValue(defaultKey, out policy))
                    return policy;

                // Reached only when neither the exact key nor the default key is present.
                return null;
            }
        }
        #endregion

        #region Set methods
        /// <summary>
        /// Set a policy with the specified interface, type, and id.
        /// </summary>
        /// <typeparam name="TPolicyInterface">Type to use as the key when retrieving the policy.</typeparam>
        /// <param name="policy">Policy to set.</param>
        public void Set<TPolicyInterface>(TPolicyInterface policy, Type typePolicyAppliesTo, string idPolicyAppliesTo) where TPolicyInterface : IBuilderPolicy {
            // The generic form keys the policy by TPolicyInterface, not by the policy's runtime
            // type.
            Set(typeof(TPolicyInterface), policy, typePolicyAppliesTo, idPolicyAppliesTo);
        }

        /// <summary>
        /// Set a policy with the specified interface, type, and id.
        /// </summary>
        /// <param name="policyInterface">Type to use as the key when retrieving the policy.</param>
        /// <param name="policy">Policy to set.</param>
        public void Set(Type policyInterface, IBuilderPolicy policy, Type typePolicyAppliesTo, string idPolicyAppliesTo) {
            BuilderPolicyKey key = new BuilderPolicyKey(policyInterface, typePolicyAppliesTo, idPolicyAppliesTo);
            lock(lockObject) {
                // A null policy is stored as a value. Get then returns null for that key without
                // falling back to the default.
                policies[key] = policy;
            }
        }       

        /// <summary>
        /// Sets a policy for the specified policy interface with a <see langword="null"/> Type and <see langword="null"/> id (those policies that would
        /// only be returned with a call to Get() with the same parameters).
        /// </summary>
        /// <typeparam name="TPolicyInterface">Type to use as the key when retrieving the policy.</typeparam>
        public void SetDefault<TPolicyInterface>(TPolicyInterface policy) where TPolicyInterface : IBuilderPolicy {
            SetDefault(typeof(TPolicyInterface), policy);
        }

        /// <summary>
        /// Sets a policy for the specified policy interface with a <see langword="null"/> Type and <see langword="null"/> id (those policies that would
        /// only be returned with a call to Get() with the same parameters).
        /// </summary>
        /// <param name="policyInterface">Type to use as the key when retrieving the policy.</param>
        public void SetDefault(Type policyInterface, IBuilderPolicy policy) {
            // This entry is what Get returns for any type and id of this interface that has no
            // exact entry.
            Set(policyInterface, policy, null, null);
        }
        #endregion
    }
}
