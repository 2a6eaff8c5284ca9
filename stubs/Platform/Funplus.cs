// Stand-in for the platform SDK's sign-in service (namespace Funplus): the player's account and the
// social accounts bound to it. Binding, unbinding and switching succeed at once; the service
// remembers which types are bound. No server is involved.
using System;
using System.Collections.Generic;

namespace Funplus
{
    public enum FunplusAccountType
    {
        FPAccountTypeUnknown,
        FPAccountTypeExpress,
        FPAccountTypeEmail,
        FPAccountTypeFacebook,
        FPAccountTypeVK,
        FPAccountTypeWechat,
        FPAccountTypeGooglePlus,
        FPAccountTypeGameCenter
    }

    public class FunplusAccount
    {
        static FunplusAccount s_Instance;
        static int s_NextId = 1000;

        readonly HashSet<FunplusAccountType> m_Bound = new HashSet<FunplusAccountType>();
        readonly Dictionary<FunplusAccountType, string> m_AccountOf = new Dictionary<FunplusAccountType, string>();

        public static FunplusAccount Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new FunplusAccount();
                }
                return s_Instance;
            }
        }

        /// <summary>
        /// A new device account with nothing bound.
        /// </summary>
        public static void Reset()
        {
            s_Instance = new FunplusAccount();
        }

        FunplusAccount()
        {
            Fpid = (s_NextId++).ToString();
        }

        /// <summary>
        /// The id of the account signed in.
        /// </summary>
        public string Fpid { get; private set; }

        /// <summary>
        /// How many times the help center was shown.
        /// </summary>
        public int HelpCenterShown { get; private set; }

        public bool IsBound(FunplusAccountType type)
        {
            return m_Bound.Contains(type);
        }

        public bool HasBoundAccount
        {
            get { return m_Bound.Count > 0; }
        }

        public void BindAccount(FunplusAccountType type, Action<bool> onDone)
        {
            bool ok = type != FunplusAccountType.FPAccountTypeUnknown && m_Bound.Add(type);
            if (ok)
            {
                m_AccountOf[type] = Fpid;
            }
            onDone(ok);
        }

        public void UnbindAccount(FunplusAccountType type, Action<bool> onDone)
        {
            bool ok = m_Bound.Remove(type);
            if (ok)
            {
                m_AccountOf.Remove(type);
            }
            onDone(ok);
        }

        /// <summary>
        /// Signs in with that social account: the account it was bound to, or a new account bound
        /// to it.
        /// </summary>
        public void SwitchAccount(FunplusAccountType type, Action<bool, string> onDone)
        {
            if (type == FunplusAccountType.FPAccountTypeUnknown)
            {
                onDone(false, Fpid);
                return;
            }
            string fpid;
            if (!m_AccountOf.TryGetValue(type, out fpid))
            {
                fpid = (s_NextId++).ToString();
                m_AccountOf[type] = fpid;
            }
            Fpid = fpid;
            m_Bound.Clear();
            foreach (KeyValuePair<FunplusAccountType, string> pair in m_AccountOf)
            {
                if (pair.Value == fpid)
                {
                    m_Bound.Add(pair.Key);
                }
            }
            onDone(true, fpid);
        }

        public void ShowHelpCenter()
        {
            HelpCenterShown++;
        }
    }
}
