/*
 * Turns the connection's _mode string into the path fragments and server resource its calls use.
 * ServicePath, NDIDServicePath, NDIDServicePathUA and ServerRobo branch on _mode with exact,
 * case-sensitive string equality. Each takes the first branch that matches and falls back to a
 * default when none does. The other properties return fixed paths, and some, such as
 * TVCServicePathUA, MAPServicePathUA and the D4V variants, append a suffix to another property.
 * Nothing is cached: each getter works from _mode at the moment it is read, so a change to _mode
 * shows in the next read.
 */
using BrasaRex.Resources;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// The key every branching getter here tests. It is compared with ==, so "uat7" and "UAT7"
        /// are different keys. A null value matches no branch, which sends ServicePath to
        /// _servicePath, NDIDServicePath to "/NDID.Service", NDIDServicePathUA to
        /// "/NDID.Service/UA" and ServerRobo to ServerResources.ServerRobo_dev.
        /// </summary>
        string _mode;
        /// <summary>
        /// Default gateway path. ServicePath returns it for "dev1" and for any mode no earlier
        /// branch matches, null included. It differs from _servicePathUAT in its middle segment,
        /// not only by a suffix.
        /// </summary>
        const string _servicePath = "/FENLAREX.SYROREL.MobileGateway.Service";
        /// <summary>
        /// Base gateway path for the listed test modes. Numbered variants append a suffix, for
        /// example "sit3" gives "/FENLAREX.BrasaRex.MobileGateway.Service.SIT3".
        /// </summary>
        const string _servicePathUAT = "/FENLAREX.BrasaRex.MobileGateway.Service";

        /// <summary>
        /// Checks run top to bottom and the first match returns, so when a mode could match more
        /// than one branch the earliest one decides. Results come in four shapes: _servicePathUAT
        /// alone, _servicePathUAT plus a numbered suffix, a "/Main.Service" path
        /// ("/FENLAREX.SYROREL.DEV4/Main.Service" for one mode), and _servicePath for "dev1" and
        /// everything unmatched.
        /// </summary>
        public string ServicePath
        {
            get
            {
                // Plain test modes share the unsuffixed base path. "fixprod" is decided here and
                // gets _servicePathUAT before the long list further down is tested. The comparison
                // is case-sensitive, so "UAT17" misses this and the numbered checks and ends in
                // that long list with "/Main.Service".
                if (_mode == "uat" ||_mode == "sit" || _mode == "uatinternet" || _mode == "fixprod" || _mode=="dev2")
                {
                    return _servicePathUAT;
                }

                // Each numbered mode gets the base test path plus a dot and its upper-case name,
                // for example "uat5" gives "/FENLAREX.BrasaRex.MobileGateway.Service.UAT5".
                if (_mode == "sit3")
                {
                    return _servicePathUAT + ".SIT3";
                }

                if (_mode == "uat3")
                {
                    return _servicePathUAT + ".UAT3";
                }

                if (_mode == "sit2")
                {
                    return _servicePathUAT + ".SIT2";
                }

                if (_mode == "uat2")
                {
                    return _servicePathUAT + ".UAT2";
                }

                if (_mode == "sit5")
                {
                    return _servicePathUAT + ".SIT5";
                }

                if (_mode == "uat5")
                {
                    return _servicePathUAT + ".UAT5";
                }

                if (_mode == "sit6")
                {
                    return _servicePathUAT + ".SIT6";
                }

                if (_mode == "uat4")
                {
                    return _servicePathUAT + ".UAT4";
                }

                if (_mode == "uat6")
                {
                    return _servicePathUAT + ".UAT6";
                }
                if (_mode == "sit4")
                {
                    return _servicePathUAT + ".SIT4";
                }

                if (_mode == "sit7")
                {
                    return _servicePathUAT + ".SIT7";
                }

                if (_mode == "uat7")
                {
                    return _servicePathUAT + ".UAT7";
                }

                // These three get the unsuffixed base path rather than a numbered variant such as
                // ".SIT1", even though "sit1" and "uat1" follow the naming of the numbered modes
                // above.
                if (_mode == "dev4" || _mode == "sit1" || _mode == "uat1")
                {
                    return _servicePathUAT;
                }

                // This mode puts its gateway under the "/FENLAREX.SYROREL.DEV4" prefix. NDIDServicePath
                // uses the same prefix for it.
                if (_mode == "baykmadev4")
                {
                    return "/FENLAREX.SYROREL.DEV4/Main.Service";
                }

                // Gives the same value as the fall-through at the end, so "dev1" and an unlisted
                // mode resolve to the same path.
                if (_mode == "dev1")
                {
                    return _servicePath;
                }

                // The branches for "robosit", "robouat" and "dev3" give the same base path as the
                // first check. What sets these modes apart is in ServerRobo, which maps them to
                // ServerRobo_sit, ServerRobo_uat and ServerURL_dev3.
                if(_mode == "robosit")
                {
                    return _servicePathUAT;
                }
                if (_mode == "robouat")
                {
                    return _servicePathUAT;
                }

                if (_mode == "dev3")
                {
                    return _servicePathUAT;
                }
                // Modes in this list use the bare "/Main.Service" path with no gateway prefix.
                // Most of them also have their own branch in ServerRobo, but not all:
                // "MicroUAT11", "MicroSIT11", "fixprod2", "MicroUAT25" and "MicroSIT25" have none
                // there and get ServerRobo_dev. Adding a mode here changes only its path, not its
                // server resource.
                if (_mode == "MicroDev1" || _mode == "MicroDev2" || _mode == "MicroDev3" || _mode == "MicroDev4"
                    || _mode == "MicroDev5" || _mode == "MicroUAT1" || _mode == "MicroSIT1" || _mode == "MicroSIT2"
                    || _mode == "MicroUAT2" || _mode == "MicroUAT3" || _mode == "MicroSIT3" || _mode == "MicroUAT4"
                    || _mode == "MicroSIT4" || _mode == "MicroUAT5" || _mode == "MicroSIT5" || _mode == "MicroUAT6"
                    || _mode == "MicroSIT6" || _mode == "MicroUAT7" || _mode == "MicroSIT7" || _mode == "MicroUAT8"
                    || _mode == "MicroSIT8" || _mode == "MicroUAT11" || _mode == "MicroSIT11" || _mode == "MicroUAT16" 
                    || _mode == "MicroSIT16" || _mode == "fixprod" || _mode == "fixprod2" || _mode == "fixprodmicro" || _mode =="MicroDevProd"
                    || _mode == "prod" || _mode == "MicroSIT2" || _mode == "MicroSIT5" || _mode == "MicroSIT6" || _mode == "MicroSIT7" 
                    || _mode == "MicroSIT8" || _mode == "MicroUAT2" || _mode == "MicroUAT5" || _mode == "MicroUAT6" || _mode == "MicroUAT7" 
                    || _mode == "MicroUAT8" || _mode == "MicroUAT15" || _mode == "MicroSIT15" || _mode == "MicroUAT16" 
                    || _mode == "MicroSIT16" || _mode == "MicroUAT17" || _mode == "MicroSIT17" || _mode == "MicroUAT18"
                    || _mode == "MicroSIT18" || _mode == "MicroUAT19" || _mode == "MicroSIT19" || _mode == "MicroUAT20" 
                    || _mode == "MicroSIT20" || _mode == "MicroUAT23" || _mode == "MicroSIT23" || _mode == "Wealth2" 
                    || _mode == "UAT17" || _mode == "SIT17" || _mode == "Wealth1" || _mode == "MicroUATAA" 
                    || _mode == "MicroSITAA" || _mode =="NewTech" || _mode == "CaptainMarvel" || _mode == "Mainregular" 
                    || _mode == "Mainregular2" || _mode == "Mainregular3" || _mode == "MicroUAT14"|| _mode == "MicroSIT14" 
                    || _mode =="Scarlet" || _mode == "Groot" || _mode == "Wealth1s" || _mode=="Groot" || _mode == "Thanos" 
                    || _mode == "Wealth1s" || _mode == "devtvc" || _mode == "MicroUAT10" || _mode == "MicroSIT10"
                    || _mode == "MicroUAT16" || _mode == "MicroSIT16" || _mode == "MicroUAT12" || _mode == "MicroSIT12"
                    || _mode == "MicroUAT9" || _mode == "MK01" || _mode == "Mainregular" || _mode == "Mainregular2"
                    || _mode == "Mainregular3" || _mode == "MicroUAT14" || _mode == "MicroSIT14" || _mode == "MicroUAT21"
                    || _mode == "MicroSIT21" || _mode == "POCFED"|| _mode == "MicroSIT9" || _mode == "MicroUAT22"
                    || _mode == "POCFED" || _mode == "MicroSITSI" || _mode == "MicroUATSI" || _mode == "MicroUAT24"
                    || _mode == "MicroSIT24" || _mode == "MicroUAT25" || _mode == "MicroSIT25")
                {
                    // For example, "MicroSIT5" returns "/Main.Service", the same string
                    // ServicePathMKP returns for every mode.
                    return "/Main.Service";
                }

                // Also reached by "devkma2". ServerRobo has a branch for it, but no check above
                // lists it, so it gets this default path.
                return _servicePath;
            }
        }
        /// <summary>
        /// This property and those after it, except NDIDServicePath, NDIDServicePathUA and
        /// ServerRobo, ignore _mode and return the same path for every mode.
        /// </summary>
        public string ServicePathAO
        {
            get
            {
                return "/MF.Service";
            }
        }
        public string ServicePathStatement
        {
            get
            {
                return "/Statement.Service";
            }
        }
        public string ServicePathFSS
        {
            get
            {
                return "/FSS.Service";
            }
        }
        public string DGLLoanServicePath
        {
            get
            {
                return "/DGLLoan.Service";
            }
        }
        /// <summary>
        /// Returns the "/Main.Service" string that ServicePath gives only the modes in its long
        /// list, but it returns it for every mode, including those where ServicePath returns a
        /// gateway path.
        /// </summary>
        public string ServicePathMKP
        {
            get
            {
                return "/Main.Service";
            }
        }

        /// <summary>
        /// A separate root, not built from ServicePathMKP, so a change to that property does not
        /// carry over here.
        /// </summary>
        public string ServicePathMKP_Promotion_Path
        {
            get
            {
                return "/MKP.Service.Promotion";
            }
        }

        public string ServicePathManageAcc
        {
            get
            {
                return "/ManageAcc.Service";
            }
        }
        /// <summary>
        /// Only "baykmadev4" changes this path, adding the same "/FENLAREX.SYROREL.DEV4" prefix that
        /// ServicePath uses for that mode.
        /// </summary>
        public string NDIDServicePath
        {
            get
            {
                if(_mode == "baykmadev4")
                {
                    return "/FENLAREX.SYROREL.DEV4/NDID.Service";
                }
                return "/NDID.Service";
            }
        }
        /// <summary>
        /// Builds on NDIDServicePath, so "baykmadev4" gives "/FENLAREX.SYROREL.DEV4/NDID.Service/ua". Every
        /// other mode starts from "/NDID.Service".
        /// </summary>
        public string NDIDServicePathUA
        {
            get
            {
               
                // Only the letter case of the suffix depends on the mode. "MicroDev4",
                // "baykmadev4", "MicroSIT1" and "MicroUAT1" get "/ua", and every other mode,
                // whether tested below or not, gets "/UA". For example, "MicroDev4" gives
                // "/NDID.Service/ua" and "Thanos" gives "/NDID.Service/UA".
                if (_mode == "MicroDev4")
                {
                    return NDIDServicePath + "/ua";
                }
                else if(_mode == "baykmadev4")
                {
                    return NDIDServicePath + "/ua";
                }
                else if (_mode == "NewTech")
                {
                    // The "/UA" branches from here down return the same value as the final else.
                    // Moving a mode into one of them, or out of one, leaves its path unchanged;
                    // only the "/ua" branches change the result.
                    return NDIDServicePath + "/UA";
                }
                else if (_mode == "CaptainMarvel")
                {
                    return NDIDServicePath + "/UA";
                }
                else if (_mode == "MicroSIT1")
                {
                    return NDIDServicePath + "/ua";
                }
                else if (_mode == "MicroUAT1")
                {
                    return NDIDServicePath + "/ua";
                }
                else if (_mode == "Thanos")
                {
                    return NDIDServicePath + "/UA";
                }
                else if (_mode == "MicroSIT21")
                {
                    return NDIDServicePath + "/UA";
                }
                else if (_mode == "MicroUAT21")
                {
                    return NDIDServicePath + "/UA";
                }
                else if (_mode == "MicroUAT8")
                {
                    return NDIDServicePath + "/UA";
                }
                else
                {
                    // Reached by any mode not tested above, null included, so a new mode gets the
                    // upper-case suffix unless it is added to a "/ua" branch.
                    return NDIDServicePath + "/UA";
                }
            }
        }
        /// <summary>
        /// Not built from NDIDServicePath, so the "baykmadev4" prefix does not apply here: that
        /// mode still gets "/NDID.CloseAccount.Service".
        /// </summary>
        public string NDIDCloseAccountPath
        {
            get
            {
                return "/NDID.CloseAccount.Service";
            }
        }
        public string DGLAutoServicePath
        {
            get
            {
                return "/DGLAuto.Service";
            }
        }
        public string ServicePathTA
        {
            get
            {
                return "/TA.Service";
            }
        }
        public string InsuranceServicePath
        {
            get
            {
                return "/Insurance.Service";
            }
        }
        public string DSavingCardPath
        {
            get
            {
                return "/DSavingCard.Service";
            }
        }
        public string TVCServicePath
        {
            get
            {
                return "/TVC.Service";
            }
        }
        /// <summary>
        /// Built from TVCServicePath, giving "/TVC.Service/UA"; changing that path moves this one
        /// too.
        /// </summary>
        public string TVCServicePathUA
        {
            get
            {
                return TVCServicePath + "/UA";
            }
        }
        /// <summary>
        /// Written out in full rather than built from DGLLoanServicePath, so a change to that
        /// property does not carry over here.
        /// </summary>
        public string DGLLoanServicePathUA
        {
            get
            {
                return "/DGLLoan.Service/UA";
            }
        }
        /// <summary>
        /// Also a literal, not built from DGLLoanIConfirmServicePath below, so the two must be
        /// changed together.
        /// </summary>
        public string DGLLoanIConfirmServicePathUA
        {
            get
            {
                return "/DGLLoan.IConfirm.Service/UA";
            }
        }
        public string DGLLoanIConfirmServicePath
        {
            get
            {
                return "/DGLLoan.IConfirm.Service";
            }
        }
        public string DeeplinkServicePath
        {
            get
            {
                return "/DeepLink.Service";
            }
        }
        /// <summary>
        /// Picks a ServerResources value for the mode, checking top to bottom and returning at the
        /// first match. Most modes have a resource with the same suffix. The exceptions are "prod",
        /// which maps to ServerRobo, and "robosit" and "robouat", which map to ServerRobo_sit and
        /// ServerRobo_uat. "uat1" and "sit1" borrow the MicroUAT1 and MicroSIT1 resources.
        /// </summary>
        public string ServerRobo
        {
            get
            {
                if (_mode == "robosit")
                {
                    return ServerResources.ServerRobo_sit;
                }
                if (_mode == "robouat")
                {
                   return ServerResources.ServerRobo_uat;
                }

                if (_mode == "dev3")
                {
                    return ServerResources.ServerURL_dev3;
                }
                if (_mode == "MicroDev1")
                {
                    return ServerResources.ServerURL_MicroDev1;
                }
                if (_mode == "MicroDev2")
                {
                    return ServerResources.ServerURL_MicroDev2;
                }
                if (_mode == "MicroDev3")
                {
                    return ServerResources.ServerURL_MicroDev3;
                }
                // "baykmadev4" shares the MicroDev4 host. It differs only by the "/FENLAREX.SYROREL.DEV4"
                // path prefix set in ServicePath and NDIDServicePath.
                if (_mode == "MicroDev4" || _mode == "baykmadev4")
                {
                    return ServerResources.ServerURL_MicroDev4;
                }
                if (_mode == "MicroDev5")
                {
                    return ServerResources.ServerURL_MicroDev5;
                }
                if (_mode == "MicroDevProd")
                {
                    return ServerResources.ServerURL_MicroDevProd;
                }
                // "uat1" shares the MicroUAT1 resource but not its path: ServicePath gives "uat1"
                // _servicePathUAT and gives "MicroUAT1" "/Main.Service". The same holds for "sit1"
                // and "MicroSIT1".
                if (_mode == "MicroUAT1" || _mode == "uat1")
                {
                    return ServerResources.ServerURL_MicroUAT1;
                }
                if (_mode == "MicroSIT1" || _mode == "sit1")
                {
                    return ServerResources.ServerURL_MicroSIT1;
                }
                // "prod" maps to ServerResources.ServerRobo. The fall-through at the end uses a
                // different resource, ServerRobo_dev, so an unrecognized mode does not get the
                // "prod" resource.
                if (_mode == "prod")
                {
                    return ServerResources.ServerRobo;
                }
                if (_mode == "fixprodmicro")
                {
                    return ServerResources.ServerURL_fixprodmicro;
                }
                if (_mode == "MicroSIT3")
                {
                    return ServerResources.ServerURL_MicroSIT3;
                }
                if (_mode == "MicroUAT2")
                {
                    return ServerResources.ServerURL_MicroUAT2;
                }
                if (_mode == "MicroUAT3")
                {
                    return ServerResources.ServerURL_MicroUAT3;
                }
                if (_mode == "MicroSIT4")
                {
                    return ServerResources.ServerURL_MicroSIT4;
                }
                if (_mode == "MicroUAT4")
                {
                    return ServerResources.ServerURL_MicroUAT4;
                }
                if (_mode == "MicroSIT5")
                {
                    return ServerResources.ServerURL_MicroSIT5;
                }
                if (_mode == "MicroUAT5")
                {
                    return ServerResources.ServerURL_MicroUAT5;
                }
                if (_mode == "MicroSIT6")
                {
                    return ServerResources.ServerURL_MicroSIT6;
                }
                if (_mode == "MicroUAT6")
                {
                    return ServerResources.ServerURL_MicroUAT6;
                }
                if (_mode == "MicroSIT7")
                {
                    return ServerResources.ServerURL_MicroSIT7;
                }
                if (_mode == "MicroUAT7")
                {
                    return ServerResources.ServerURL_MicroUAT7;
                }
                if (_mode == "MicroSIT8")
                {
                    return ServerResources.ServerURL_MicroSIT8;
                }
                if (_mode == "MicroUAT8")
                {
                    return ServerResources.ServerURL_MicroUAT8;
                }
                if (_mode == "Mainregular")
                {
                    return ServerResources.ServerURL_Mainregular;
                }
                if (_mode == "Mainregular2")
                {
                    return ServerResources.ServerURL_Mainregular2;
                }
                if (_mode == "Mainregular3")
                {
                    return ServerResources.ServerURL_Mainregular3;
                }
                if (_mode == "MicroSIT15")
                {
                    return ServerResources.ServerURL_MicroSIT15;
                }
                if (_mode == "MicroUAT15")
                {
                    return ServerResources.ServerURL_MicroUAT15;
                }
                if (_mode == "MicroSIT16")
                {
                    return ServerResources.ServerURL_MicroSIT16;
                }
                if (_mode == "MicroUAT16")
                {
                    return ServerResources.ServerURL_MicroUAT16;
                }
                if (_mode == "MicroSIT17")
                {
                    return ServerResources.ServerURL_MicroSIT17;
                }
                if (_mode == "MicroUAT17")
                {
                    return ServerResources.ServerURL_MicroUAT17;
                }
                if (_mode == "MicroSIT18")
                {
                    return ServerResources.ServerURL_MicroSIT18;
                }
                if (_mode == "MicroUAT18")
                {
                    return ServerResources.ServerURL_MicroUAT18;
                }
                if (_mode == "MicroSIT19")
                {
                    return ServerResources.ServerURL_MicroSIT19;
                }
                if (_mode == "MicroUAT19")
                {
                    return ServerResources.ServerURL_MicroUAT19;
                }
                if (_mode == "Wealth1")
                {
                    return ServerResources.ServerURL_Wealth1;
                }
                if (_mode == "MicroUATAA")
                {
                    return ServerResources.ServerURL_MicroUATAA;
                }
                if (_mode == "MicroSITAA")
                {
                    return ServerResources.ServerURL_MicroSITAA;
                }
                if (_mode == "Scarlet")
                {
                    return ServerResources.ServerURL_Scarlet;
                }
                if (_mode == "NewTech")
                {
                    return ServerResources.ServerURL_NewTech;
                }
                if (_mode == "CaptainMarvel")
                {
                    return ServerResources.ServerURL_CaptainMarvel;
                }
                if (_mode == "Groot")
                {
                    return ServerResources.ServerURL_Groot;
                }
                if (_mode == "Mainregular")
                {
                    return ServerResources.ServerURL_Mainregular;
                }
                if (_mode == "Mainregular2")
                {
                    return ServerResources.ServerURL_Mainregular2;
                }
                if (_mode == "Mainregular3")
                {
                    return ServerResources.ServerURL_Mainregular3;
                }
                if (_mode == "Wealth2")
                {
                    return ServerResources.ServerURL_Wealth2;
                }
                if (_mode == "UAT17")
                {
                    return ServerResources.ServerURL_UAT17;
                }
                if (_mode == "SIT17")
                {
                    return ServerResources.ServerURL_SIT17;
                }
                if (_mode == "Wealth1s")
                {
                    return ServerResources.ServerURL_Wealth1s;
                }
                if (_mode == "MicroDev5")
                {
                    return ServerResources.ServerURL_MicroDev5;
                }
                if (_mode == "devkma2")
                {
                    return ServerResources.ServerURL_devkma2;
                }
                if (_mode == "devtvc")
                {
                    return ServerResources.ServerURL_devtvc;
                }
                if (_mode == "MicroUAT10")
                {
                    return ServerResources.ServerURL_MicroUAT10;
                }
                if(_mode == "MicroSIT10")
                {
                    return ServerResources.ServerURL_MicroSIT10;
                }
                if (_mode == "MicroSIT16")
                {
                    return ServerResources.ServerURL_MicroSIT16;
                }
                if (_mode == "MicroUAT16")
                {
                    return ServerResources.ServerURL_MicroUAT16;
                }
                if (_mode == "MicroSIT14")
                {
                    return ServerResources.ServerURL_MicroSIT14;
                }
                if (_mode == "MicroUAT14")
                {
                    return ServerResources.ServerURL_MicroUAT14;
                }
                if (_mode == "MicroUAT20")
                {
                    return ServerResources.ServerURL_MicroUAT20;
                }
                if (_mode == "MicroSIT20")
                {
                    return ServerResources.ServerURL_MicroSIT20;
                }
                if (_mode == "MicroUAT23")
                {
                    return ServerResources.ServerURL_MicroUAT23;
                }
                if (_mode == "MicroSIT23")
                {
                    return ServerResources.ServerURL_MicroSIT23;
                }
                if (_mode == "POCFED")
                {
                    return ServerResources.ServerURL_POCFED;
                }
                if (_mode == "MicroSIT12")
                {
                    return ServerResources.ServerURL_MicroSIT12;
                }
                if (_mode == "MicroUAT12")
                {
                    return ServerResources.ServerURL_MicroUAT12;
                }
                if (_mode == "MicroUAT9")
                {
                    return ServerResources.ServerURL_MicroUAT9;
                }
                if (_mode == "MicroSIT9")
                {
                    return ServerResources.ServerURL_MicroSIT9;
                }
                if (_mode == "Thanos")
                {
                    return ServerResources.ServerURL_Thanos;
                }
                if (_mode == "MK01")
                {
                    return ServerResources.ServerURL_MK01;
                }
                if (_mode == "Mainregular")
                {
                    return ServerResources.ServerURL_Mainregular;
                }
                if (_mode == "Mainregular2")
                {
                    return ServerResources.ServerURL_Mainregular2;
                }
                if (_mode == "Mainregular3")
                {
                    return ServerResources.ServerURL_Mainregular3;
                }
                if (_mode == "MicroUAT14")
                {
                    return ServerResources.ServerURL_MicroUAT14;
                }
                if (_mode == "MicroUAT22")
                {
                    return ServerResources.ServerURL_MicroUAT22;
                }
                if (_mode == "MicroSIT14")
                {
                    return ServerResources.ServerURL_MicroSIT14;
                }
                if (_mode == "MicroUAT21")
                {
                    return ServerResources.ServerURL_MicroUAT21;
                }
                if (_mode == "MicroSIT21")
                {
                    return ServerResources.ServerURL_MicroSIT21;
                }
                if (_mode == "MicroSITSI")
                {
                    return ServerResources.ServerURL_MicroSITSI;
                }
                if (_mode == "MicroUATSI")
                {
                    return ServerResources.ServerURL_MicroUATSI;
                }
                if (_mode == "MicroUAT24")
                {
                    return ServerResources.ServerURL_MicroUAT24;
                }
                if (_mode == "MicroSIT24")
                {
                    return ServerResources.ServerURL_MicroSIT24;
                }
                if (_mode == "MicroUAT24")
                {
                    return ServerResources.ServerURL_MicroUAT24;
                }
                // Fallback for any mode without a branch above, null included. Several modes that
                // ServicePath handles, such as "uat", "sit3", "dev1" or "dev2", end here.
                return ServerResources.ServerRobo_dev;
            }
          
        }
        public string MAPServicePath
        {
            get
            {
                return "/MAP.Service";
            }
        }
        /// <summary>
        /// Built from MAPServicePath with two added segments, giving "/MAP.Service/UA/MAP".
        /// </summary>
        public string MAPServicePathUA
        {
            get
            {
                return MAPServicePath + "/UA/MAP";
            }
        }
        public string ServicePathRegister
        {
            get
            {
                return "/Register.Service";
            }
        }
        public string D4VServicePath
        {
            get
            {
                return "/D4V.Service";
            }
        }
        /// <summary>
        /// Built from D4VServicePath, giving "/D4V.Service/api/Mobile". D4VServicePathUA below
        /// gives "/D4V.Service/UA/Mobile", and both follow any change to D4VServicePath.
        /// </summary>
        public string D4VServicePathMobile
        {
            get
            {
                return D4VServicePath + "/api/Mobile";
            }
        }
        public string D4VServicePathUA
        {
            get
            {
                return D4VServicePath + "/UA/Mobile";
            }
        }
        public string KYCReviewServicePath
        {
            get
            {
                return "/KYCReview.Service";
            }
        }
    }

}
