/*
 * Holds the process-wide IControllerParamCommand, exposed as ControllerParamOper, and picks its
 * implementation from the selected equipment connection mode. The instance is created lazily with
 * double-checked locking, and its constructor calls SetCommand. SetCommand can be called again
 * after the mode changes. It then replaces the operate object and hands the previous object's
 * hit-screen form to the new one.
 */
using ProtocalLibComomon;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Singleton;
using System;

namespace ControllerParamOperate
{
    public class ContrllerParamOperCommon
    {
        private static ContrllerParamOperCommon instance;
        /// <summary>
        /// The outer null test skips the lock once the instance exists; the inner test stops two
        /// threads that both saw null from creating two instances.
        /// </summary>
        public static ContrllerParamOperCommon Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new ContrllerParamOperCommon();
                        }
                    }
                }
                return instance;
            }
        }

        private static readonly Object syncRoot = new Object();

        /// <summary>
        /// Public and writable, so code outside SetCommand can replace it. It starts as null, so
        /// the constructor always calls SetCommand.
        /// </summary>
        public IControllerParamCommand ControllerParamOper = null;

        private ContrllerParamOperCommon()
        {
            if (ControllerParamOper == null)
            {
                this.SetCommand();
            }
        }


        public void SetCommand()
        {
            // Finds the current object's form by trying each of the three operate types, because
            // _hitScreenForm is a field on each class and not part of the interface.
            Common.Controls.BlankScreen blankScreen = null;
            if (ControllerParamOper != null)
            {
                MXControllerOperate mxParamOper = ControllerParamOper as MXControllerOperate;
                if (mxParamOper != null)
                {
                    blankScreen = mxParamOper._hitScreenForm;
                }
                else
                {
                    CXControllerOperate cXParamOper = ControllerParamOper as CXControllerOperate;
                    if (cXParamOper != null)
                    {
                        blankScreen = cXParamOper._hitScreenForm;
                    }
                    else
                    {
                        MarsControllerOperate marsParamOper = ControllerParamOper as MarsControllerOperate;
                        if (marsParamOper != null)
                        {
                            blankScreen = marsParamOper._hitScreenForm;
                        }
                    }
                }
            }

            // For any mode not listed, the previous object stays, and its own form is then written
            // back to it.
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.OnlyCx:
                case EquipmentConnectionMode.CxAndVxcelis:
                    ControllerParamOper = new CXControllerOperate();
                    break;
                case EquipmentConnectionMode.Mx:
                    ControllerParamOper = new MXControllerOperate();
                    break;
                case EquipmentConnectionMode.Mars:
                    ControllerParamOper = new MarsControllerOperate();
                    break;
                default:
                    break;
            }

            // Moves the old form to the new object so a shown hit screen can still be changed or
            // closed after the switch.
            if (blankScreen != null && ControllerParamOper != null)
            {
                MXControllerOperate mxParamOper = ControllerParamOper as MXControllerOperate;
                if (mxParamOper != null)
                {
                    mxParamOper._hitScreenForm = blankScreen;
                }
                else
                {
                    CXControllerOperate cXParamOper = ControllerParamOper as CXControllerOperate;
                    if (cXParamOper != null)
                    {
                        cXParamOper._hitScreenForm = blankScreen;
                    }
                    else
                    {
                        MarsControllerOperate marsParamOper = ControllerParamOper as MarsControllerOperate;
                        if (marsParamOper != null)
                        {
                            marsParamOper._hitScreenForm = blankScreen;
                        }
                    }
                }
            }
        }
    }
}
