/*
 * Numbers the data checks in a two-level code scheme. _CheckType lists the check categories 1 to
 * 16, and each subtype enum gives its members the category number times 100 plus a sequence, so
 * 1202 is the second item under category 12. A few subtypes go one level deeper in the same way,
 * for example 10501 under 105. _SeverityType stands apart with its own 1 to 3 scale. Every value
 * is set explicitly, so renumbering one breaks the link between a subtype and its category.
 */
#pragma warning disable 3021

namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// Each value is the prefix of one subtype enum below. For example, 2 heads StandardFeeDataType
    /// (201 to 207) and 13 heads _GfType (1301), so the numeric prefix, not the enum name, ties
    /// them together.
    /// </summary>
    internal enum _CheckType : int
    {
        DivisionItemList=1,
        gfType=2,
        OtherItemList=3,
        LaborMachineList=4,
        ClaimedMaterialList=5,
        SubProjectList=6,
        ProjectFeeSummary=7,
        ComprehensiveAdjust=8,
        ProjectExpense=9,
        ProjectInfo=10,
        TaxMethod=11,
        SafetyCivilization=12,
        StandardFeeCheck=13,
        IndicatorParams=14,
        ExpenseCheck=15,
        ReportSummaryCheck=16,
        
    }

        internal enum SafetyCivilizationType : int
        {
            SafetyCivilizationVerify=1201,
            SafetyCivilizationFee=1202,
        }
	
        internal enum ReportSummaryType : int
        {
            ReportSummary=1601,
        }
	
        /// <summary>
        /// Codes 101 to 108 sit under DivisionItemList=1. The five-digit codes extend a parent:
        /// 10501 sits under UnitPriceLoss=105, and 10701 to 10708 sit under zjde=107.
        /// </summary>
        internal enum DivisionItemType : int
        {
            DepartmentPenalty=101,
            DepartmentLoss=102,
            DepartmentStandard=103,
            ItemContentLoss=104,
            UnitPriceLoss=105,
            SubItemLoss=10501,
            ProjectFormula=106,
            zjde=107,
            SupportLoss=10701,
            UnitCalcLoss=10702,
            UnitCalcValue=10703,
            denryl=10704,
            DetailMaterialDeptLoss=10705,
            DetailMaterialDeptValue=10706,
            DetailMaterialContentLoss=10707,
            DetailMaterialType=10708,
            ItemDeduction=108,
        }
	
        /// <summary>
        /// Codes 601 to 605 follow SubProjectList=6.
        /// </summary>
        internal enum _FcbclsbType : int
        {
            MainDeptAccount=601,
            ContentLossItem=602,
            RelatedMaterialDeptLoss=603,
            RelatedMaterialValue=604,
            RelatedMaterialCheck=605,
        }
	
        internal enum ExpenseCheckType : int
        {
            ExpenseAmountCheck=1501,
        }
	
        /// <summary>
        /// Codes 701 to 705 belong to ProjectFeeSummary=7. fyblyc also appears in
        /// StandardFeeDataType and ComprehensiveAdjustType, but each enum scopes its own names, so
        /// the three carry different values: 702, 205 and 801.
        /// </summary>
        internal enum _GcfybType : int
        {
            TotalFeeListLoss=701,
            fyblyc=702,
            FeeListDeviation=703,
            FeeListPenalty=704,
            FeeListNotice=705,
        }
	
        internal enum ProjectExpenseType : int
        {
            ReportFeeSummary=901,
            ItemFeeSummary=902,
            StandardDataSummary=903,
            StandardDataDetailSummary=904,
        }
	
        internal enum _GcxxType : int
        {
            BidInfoCheck=1001,
            TenderInfoCheck=1002,
            ProjectCompanyCheck=1003,
            SystemInfoCheck=1004,
        }
	
        internal enum _GfType : int
        {
            StandardDeviation=1301,
        }
	
        internal enum StandardFeeDataType : int
        {
            flyz=201,
            flyl=202,
            FeeListLoss=203,
            FeeListDev=204,
            fyblyc=205,
            StandardVerify=206,
            DataVerify=207,
        }
	
        internal enum _JsfsType : int
        {
            TaxMethodCheck=1101,
        }
	
        /// <summary>
        /// Codes 501 to 507 follow ClaimedMaterialList=5.
        /// </summary>
        internal enum _PsclsbType : int
        {
            MainDeptAcc=501,
            ContentLossRec=502,
            MaterialListLoss=503,
            RelMatDeptLoss=504,
            RelMatValue=505,
            RelMatCheck=506,
            UnprocessedMaterial=507,
        }
	
        /// <summary>
        /// Codes 301 to 305 fall under OtherItemList=3, and 30501 to 30504 extend MainMaterial=305.
        /// </summary>
        internal enum OtherItemListType : int
        {
            QualityAmount=301,
            MainSkill=302,
            ContactItem=303,
            SupportScope=304,
            MainMaterial=305,
            MainMaterialIndicator=30501,
            RelMatDeptLossOther=30502,
            RelMatValueOther=30503,
            RelMatCheckOther=30504,
        }
	
        /// <summary>
        /// Codes 401 to 404 fall under LaborMachineList=4, and 40401 to 40403 extend
        /// RankDetail=404.
        /// </summary>
        internal enum LaborMachineSummaryType : int
        {
            MaterialCodePenalty=401,
            MaterialCodeLoss=402,
            MaterialContent=403,
            RankDetail=404,
            RankDetailCodeLoss=40401,
            RankDetailContentLoss=40402,
            RankDetailValue=40403,
        }
	
        /// <summary>
        /// These values 1 to 3 overlap DivisionItemList through OtherItemList numerically, so a
        /// bare int cannot tell a severity from a category.
        /// </summary>
        internal enum _SeverityType : int
        {
            error=1,
            warning=2,
            remind=3,
        }
	
        internal enum _ZbcsType : int
        {
            IndicatorParamCheck=1401,
        }
	
        internal enum ComprehensiveAdjustType : int
        {
            fyblyc=801,
            ComprehensiveListDev=802,
        }
	
}
