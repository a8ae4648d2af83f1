/*
 * Holds a live status snapshot for binding: a status code, indicator bits, and dispense, cycle,
 * record and alarm counters. Status and the counter setters notify only on a real change, and
 * several drive three profile-cycle flags. A change in CriticalErrors or Errors sets
 * ProfileCycleError, and a change in Warnings sets ProfileCycleWarning. A change in
 * TotalCycleCounts clears both flags, and ProfileCycle updates ProfileCycleChanged and
 * HasProfileCycles, so the order in which a caller assigns fields decides the final flags. Clear
 * returns everything to the disconnected state.
 */
using System;
using GALRAVIO.Helpers;
using GALRAVIO.ViewModels;

namespace GALRAVIO.Models
{
    public class PumpRealTimeStatus : NotificationObject
    {
        /// <summary>
        /// Starts as the disconnected code, which Clear also restores.
        /// </summary>
        private short mStatus = (short)PumpInformationViewModel.StatusCodes.ST_STATUS_SYSTEM_DISCONNECTED;                                 // 2

        /// <summary>
        /// The three flags below change mostly as side effects of the counter setters.
        /// </summary>
        private bool mProfileCycleChanged;
        /// <summary>
        /// Being public, this field can be written directly, which skips the ProfileCycleError
        /// notification.
        /// </summary>
        public bool mProfileCycleError;
        private bool mProfileCycleWarning;

        private uint mIndicators;
        private uint mLastDispenseCycle;            // 4
        private UInt16 mLastRecipeNum;              // 2
        private UInt16 mLastDispenseVol_uL;         // 2
        private UInt16 mLastDispenseConfirmation_per;       // 2
        public UInt16 reserved1;
        private uint mTotalCycleCounts;             // 4
        private uint mResettableCycleCounts;        // 4
        private uint mLastClearedRecord;            // 4
        private UInt16 mCriticalErrors;             // 2
        private UInt16 mErrors;                     // 2
        private UInt16 mWarnings;                   // 2
        private UInt16 mInfos;                      // 2
        private UInt16 mTotalAlarms;                // 2
        private uint mLastClearedAlarmNum;          // 4
        private uint mNewestAlarmNum;               // 4
        private uint mNewestRecordNum;              // 4

        private uint mProfileCycle;
        private bool mHasProfileCycles;

        /// <summary>
        /// The profile cycles change flag
        /// </summary>
        public bool ProfileCycleChanged
        {
            get { return mProfileCycleChanged; }
            // The three flag setters notify on every assignment, even an unchanged one, unlike the
            // counter setters.
            set { mProfileCycleChanged = value;
                RaisePropertyChanged(() => ProfileCycleChanged);
            }
        }
        /// <summary>
        /// The profile cycle error flag
        /// </summary>
        public bool ProfileCycleError
        {
            get { return mProfileCycleError; }
            set { mProfileCycleError = value;
                RaisePropertyChanged(() => ProfileCycleError);
            }
        } 
        /// <summary>
        /// The profile cycle warning flag
        /// </summary>
        public bool ProfileCycleWarning
        {
            get { return mProfileCycleWarning; }
            set { mProfileCycleWarning = value;
                RaisePropertyChanged(() => ProfileCycleWarning);
            }
        }
        /// <summary>
        /// The status of the pump
        /// </summary>
        public short Status 
        {
            get { return mStatus; }
            set
            {
                // Notifies only on a real change, so repeated polls of the same value stay quiet;
                // the counters below follow the same pattern.
                if (mStatus != value)
                {
                    mStatus = value;
                    RaisePropertyChanged(() => Status);
                }
            }
        }

        /// <summary>
        /// The realTime status indicators
        /// </summary>
        public uint Indicators
        {
            get { return mIndicators; }
            set
            {
                if (mIndicators != value)
                {
                    mIndicators = value;
                    RaisePropertyChanged(() => Indicators);
                }
            }
        }
        /// <summary>
        /// The realTime LastDispenseCycle
        /// </summary>
        public uint LastDispenseCycle
        {
            get { return mLastDispenseCycle; }
            set
            {
                if (mLastDispenseCycle != value)
                {
                    mLastDispenseCycle = value;
                    RaisePropertyChanged(() => LastDispenseCycle);
                }
            }
        }
        /// <summary>
        /// The realTime LastRecipeNum
        /// </summary>
        public UInt16 LastRecipeNum
        {
            get { return mLastRecipeNum; }
            set
            {
                if (mLastRecipeNum != value)
                {
                    mLastRecipeNum = value;
                    RaisePropertyChanged(() => LastRecipeNum);
                }
            }
        }
        /// <summary>
        /// The realTime LastDispenseVol_uL
        /// </summary>
        public UInt16 LastDispenseVol_uL
        {
            get { return mLastDispenseVol_uL; }
            set
            {
                if (mLastDispenseVol_uL != value)
                {
                    mLastDispenseVol_uL = value;
                    RaisePropertyChanged(() => LastDispenseVol_uL);
                }
            }
        }
        /// <summary>
        /// The realTime LastDispenseConfirmation_per
        /// </summary>
        public UInt16 LastDispenseConfirmation_per
        {
            get { return mLastDispenseConfirmation_per; }
            set
            {
                if (mLastDispenseConfirmation_per != value)
                {
                    mLastDispenseConfirmation_per = value;
                    RaisePropertyChanged(() => LastDispenseConfirmation_per);
                }
            }
        }
        /// <summary>
        /// The realTime TotalCycleCounts
        /// </summary>
        public uint TotalCycleCounts
        {
            get { return mTotalCycleCounts; }
            set
            {
                if (mTotalCycleCounts != value)
                {
                    mTotalCycleCounts = value;
                    RaisePropertyChanged(() => TotalCycleCounts);

                    // A new total cycle count clears both flags. If Errors, CriticalErrors or
                    // Warnings change later in the same update, they set them again.
                    ProfileCycleError = false;
                    ProfileCycleWarning = false;


                }
            }
        }
        /// <summary>
        /// The realTime ResettableCycleCounts
        /// </summary>
        public uint ResettableCycleCounts
        {
            get { return mResettableCycleCounts; }
            set
            {
                if (mResettableCycleCounts != value)
                {
                    mResettableCycleCounts = value;
                    RaisePropertyChanged(() => ResettableCycleCounts);
                }
            }
        }
        /// <summary>
        /// The realTime LastClearedRecord
        /// </summary>
        public uint LastClearedRecord
        {
            get { return mLastClearedRecord; }
            set
            {
                if (mLastClearedRecord != value)
                {
                    mLastClearedRecord = value;
                    RaisePropertyChanged(() => LastClearedRecord);
                }
            }
        }
        /// <summary>
        /// The realTime CriticalErrors
        /// </summary>
        public UInt16 CriticalErrors
        {
            get { return mCriticalErrors; }
            set
            {
                if (mCriticalErrors != value)
                {
                    mCriticalErrors = value;
                    RaisePropertyChanged(() => CriticalErrors);
                    // Any change sets the flag, including a drop to zero. A TotalCycleCounts
                    // change or Clear resets it.
                    ProfileCycleError = true;
                }
            }
        }
        /// <summary>
        /// The realTime Errors
        /// </summary>
        public UInt16 Errors
        {
            get { return mErrors; }
            set
            {
                if (mErrors != value)
                {
                    mErrors = value;
                    RaisePropertyChanged(() => Errors);
                    ProfileCycleError = true;
                }
            }
        }
        /// <summary>
        /// The realTime Warnings
        /// </summary>
        public UInt16 Warnings
        {
            get { return mWarnings; }
            set
            {
                if (mWarnings != value)
                {
                    mWarnings = value;
                    RaisePropertyChanged(() => Warnings);
                    // Any change sets the warning flag, even a drop to zero. A TotalCycleCounts
                    // change or Clear resets it.
                    ProfileCycleWarning = true;
                }
            }
        }
        /// <summary>
        /// The realTime Infos
        /// </summary>
        public UInt16 Infos
        {
            get { return mInfos; }
            set
            {
                if (mInfos != value)
                {
                    mInfos = value;
                    RaisePropertyChanged(() => Infos);
                }
            }
        }
        /// <summary>
        /// The realTime TotalAlarms
        /// </summary>
        public UInt16 TotalAlarms
        {
            get { return mTotalAlarms; }
            set
            {
                if (mTotalAlarms != value)
                {
                    mTotalAlarms = value;
                    RaisePropertyChanged(() => TotalAlarms);
                }
            }
        }
        /// <summary>
        /// The realTime LastClearedAlarmNum
        /// </summary>
        public uint LastClearedAlarmNum
        {
            get { return mLastClearedAlarmNum; }
            set
            {
                if (mLastClearedAlarmNum != value)
                {
                    mLastClearedAlarmNum = value;
                    RaisePropertyChanged(() => LastClearedAlarmNum);
                }
            }
        }
        /// <summary>
        /// The realTime NewestAlarmNum
        /// </summary>
        public uint NewestAlarmNum
        {
            get { return mNewestAlarmNum; }
            set
            {
                if (mNewestAlarmNum != value)
                {
                    mNewestAlarmNum = value;
                    RaisePropertyChanged(() => NewestAlarmNum);
                }
            }
        }
        /// <summary>
        /// The realTime NewestRecordNum
        /// </summary>
        public uint NewestRecordNum
        {
            get { return mNewestRecordNum; }
            set
            {
                if (mNewestRecordNum != value)
                {
                    mNewestRecordNum = value;
                    RaisePropertyChanged(() => NewestRecordNum);
                }
            }
        }
        /// <summary>
        /// The realTime ProfileCycle
        /// </summary>
        public uint ProfileCycle
        {
            get { return mProfileCycle; }
            set
            {
                if (mProfileCycle != value)
                {
                    mProfileCycle = value;
                    RaisePropertyChanged(() => ProfileCycle);
                    
                    // Describes only the latest assignment: a new value sets it, and assigning the
                    // same value again clears it.
                    ProfileCycleChanged = true;

                    // Follows the value: any non-zero cycle sets it, and zero clears it.
                    if (value > 0)
                    {
                        HasProfileCycles = true;
                    }
                    else
                    {
                        HasProfileCycles = false;
                    }

                    

                }
                else
                {
                    ProfileCycleChanged = false;
                }

            }
        }
        /// <summary>
        /// The flag to specify if the isntrument has profile cycles
        /// </summary>
        public bool HasProfileCycles
        {
           get { return mHasProfileCycles; }
           set
            {
                if (mHasProfileCycles != value)
                {
                    mHasProfileCycles = value;
                    RaisePropertyChanged(() => HasProfileCycles);
                }
            }
        }
        /// <summary>
        /// This method is used to clear all the variables that are displayed in the left hand side tabs box
        /// </summary>
        public void Clear()
        {
            // Zeroing errors or warnings can raise their flags, and zeroing a non-zero
            // ProfileCycle sets ProfileCycleChanged. The three flags are therefore reset last, to
            // undo those side effects.
            TotalAlarms = 0;
            TotalCycleCounts = 0;
            Status = (short)PumpInformationViewModel.StatusCodes.ST_STATUS_SYSTEM_DISCONNECTED;
            Indicators = 0;
            Infos = 0;
            CriticalErrors = 0;
            Errors = 0;
            LastClearedRecord = 0;
            LastClearedAlarmNum = 0;
            LastDispenseConfirmation_per = 0;
            LastDispenseCycle = 0;
            LastDispenseVol_uL = 0;
            LastRecipeNum = 0;
            ResettableCycleCounts = 0;
            Warnings = 0;
            NewestAlarmNum = 0;
            NewestRecordNum = 0;
            ProfileCycle = 0;
            // Also covers a HasProfileCycles left set while ProfileCycle was already zero, since
            // an unchanged ProfileCycle leaves it alone.
            HasProfileCycles = false;

            ProfileCycleChanged = false;        // no change in profile cycles
            ProfileCycleError = false;          // errors have not been found
            ProfileCycleWarning = false;        // warnings have not be found

        }


    }
}
