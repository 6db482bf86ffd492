/*
 * Runs queued jobs one at a time on a background loop. YodaWorkerBuilder fills a YodaWorker with
 * defaults and the caller's actions. YodaWorkerManager, a singleton, holds the worker list and the
 * registered owners: RegisterContext must be called for an owner before RegisterContextAction
 * queues that owner's workers, and the first RegisterContext starts the DoWorker loop. Each pass
 * awaits RunJob on the waiting, executable worker with the lowest Indice in the first job mode
 * that has one. A run moves the worker through Running to Completed, back to Waiting, or to
 * WaitingExternalAction or WaitingInternalAction. The Workers list doubles as the lock that guards
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalnovio.Common.Utils;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Build returns the same instance each time, so builder calls made after Build still change
    /// that worker.
    /// </summary>
    public class YodaWorkerBuilder
    {
        private YodaWorker Worker { get; set; }

        public YodaWorkerBuilder(Object a_contextOwner)
        {
            // Indice is the current list count plus one, read without taking the Workers lock.
            // Context gets a fresh Guid, so the worker shares no exclusivity or FreeToRun group
            // until SetJobConcurrence sets one.
            this.Worker = new YodaWorker()
            {
                Id = Guid.NewGuid(),
                Context = Guid.NewGuid(),
                Indice = SimpleSingleton<YodaWorkerManager>.GetInstance().Workers.Count + 1,//index na lista de execução e também para ordenação no carregamento
                ContextOwner = a_contextOwner,
                JobMode = YodaWorkerJobMode.Background,
                JobState = YodaWorkerState.Waiting,
                Concurrence = YodaWorkerJobConcurrence.NoExclusive
            };
        }

        /// <summary>
        /// With a_notForJob true, Job is called directly while AfterJob still goes through the
        /// control's UpdateUI; with it false, both go through UpdateUI.
        /// </summary>
        public YodaWorkerBuilder SetControl(Control a_control, Boolean a_notForJob = false)
        {
            this.Worker.GUIControl = a_control;
            this.Worker.GUIControlNotForJob = a_notForJob;
            return this;
        }

        public YodaWorkerBuilder SetMessage(String a_message)
        {
            this.Worker.Message = a_message;
            return this;
        }

        public YodaWorkerBuilder SetJob(YodaWorkerAction a_job)
        {
            this.Worker.Job = a_job;
            return this;
        }

        public YodaWorkerBuilder SetAfterJob(YodaWorkerAction a_job)
        {
            this.Worker.AfterJob = a_job;
            return this;
        }

        public YodaWorkerBuilder SetExternalActionJob(YodaWorkerAction a_job)
        {
            this.Worker.ExternalActionJob = a_job;
            return this;
        }

        /// <summary>
        /// a_intervalSeconds is the minimum gap, in seconds, between the end of one run and the
        /// next; 0 lets the worker run as soon as it is picked.
        /// </summary>
        public YodaWorkerBuilder SetJobMode(YodaWorkerJobMode a_jobMode, Int32 a_intervalSeconds = 0)
        {
            this.Worker.JobMode = a_jobMode;
            this.Worker.IntervalSeconds = a_intervalSeconds;
            return this;
        }

        /// <summary>
        /// OldState keeps the starting state. Starting in WaitingInternalAction makes the worker
        /// invisible to the loop until FreeToRun, and every run ends back in WaitingInternalAction.
        /// </summary>
        public YodaWorkerBuilder SetJobState(YodaWorkerState a_state)
        {
            this.Worker.JobState = a_state;
            this.Worker.OldState = a_state;
            return this;
        }

        /// <summary>
        /// Workers given the same a_context form one group: an Exclusive arrival cancels the rest
        /// of the group, and FreeToRun releases the group by this Guid.
        /// </summary>
        public YodaWorkerBuilder SetJobConcurrence(YodaWorkerJobConcurrence a_jobConcurrence, Guid a_context)
        {
            this.Worker.Concurrence = a_jobConcurrence;
            this.Worker.Context = a_context;
            return this;
        }

        public YodaWorker Build()
        {
            return this.Worker;
        }
    }

    /// <summary>
    /// Ordering choices for the job list; each names a timestamp field followed by Indice.
    /// </summary>
    [YodaViewOrderBy("Mais Recentes", new string[] { "CreatedAt", "Indice" }, YodaViewOrderByDirection.Desc, YodaDataType.Text)]
    [YodaViewOrderBy("Mais Antigos", new string[] { "CreatedAt", "Indice" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    [YodaViewOrderBy("Por Data de Término", new string[]{ "EndedAt", "Indice" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class YodaWorker : YodaEntity
    {
        public Guid Id { get; set; }

        // Group key used for exclusive cancellation and by FreeToRun; it is separate from
        // ContextOwner.
        public Guid Context { get; set; }

        public Control GUIControl { get; set; }

        public bool GUIControlNotForJob { get; set; }

        // Selection order within one job mode, where lower runs first; permanent workers are
        // renumbered after each pick.
        public int Indice { get; set; }

        public YodaWorkerJobConcurrence Concurrence { get; set; }

        // Owner object and key into the manager's Contexts. UnregisterContext and the job browser
        // match it by reference equality.
        public Object ContextOwner { get; set; }

        [YodaViewDisplay("Message", DataType = YodaDataType.TextFormatedHTML)]
        [YodaViewFiltered("")]
        public string Message { get; set; }

        [YodaViewDisplay("Create At")]
        public DateTime CreatedAt { get; private set; }

        [YodaViewDisplay("Started At")]
        public DateTime? StartedAt { get; private set; }

        private DateTime? _EndedAt { get; set; }
        [YodaViewDisplay("Ended At")]
        public DateTime? EndedAt
        {
            get
            {
                return this._EndedAt;
            }
            // Duration is computed only when both timestamps exist. For example, a start of
            // 10:00:00.000 and an end of 10:01:02.500 give "1m:2s:500ms" from the Minutes, Seconds
            // and Milliseconds components.
            private set
            {
                this._EndedAt = value;
                if ((_EndedAt != null) && (StartedAt != null))
                {
                    TimeSpan? duration = _EndedAt - StartedAt;
                    this.Duration = String.Format("{0}m:{1}s:{2}ms", duration.Value.Minutes, duration.Value.Seconds, duration.Value.Milliseconds);
                }
                    
            }
        }

        [YodaViewDisplay("Duration", DataType = YodaDataType.Integer)]
        public string Duration { get; private set; }

        public YodaWorkerAction Job { get; set; }

        public YodaWorkerAction AfterJob { get; set; }

        public YodaWorkerAction ExternalActionJob { get; set; }

        [YodaViewDisplay("Job Mode")]
        public YodaWorkerJobMode JobMode { get; set; }

        // Starting state recorded by SetJobState; RunAfterJob and RunExternalActionJob read it to
        // choose the state after a run.
        public YodaWorkerState OldState { get; set; }

        [YodaViewDisplay("State")]
        public YodaWorkerState JobState { get; set; }

        // Seconds to wait after EndedAt before a rerun; 0 disables the wait.
        public int IntervalSeconds { get; set; }

        // Starts false, so a new worker is not picked until the manager's UpdateCanExecute pass
        // sets it.
        public Boolean CanExecute { get; private set; }

        // A worker that has never finished, or has a zero interval, is always allowed. Example:
        // IntervalSeconds 30 with EndedAt 20.7 s ago gives (int)20.7 = 20, which is below 30, so
        // CanExecute becomes false.
        public void UpdateCanExecute()
        {
            if (this.EndedAt == null || this.IntervalSeconds == 0)
                this.CanExecute = true;
            else
            {
                TimeSpan? interval = DateTime.Now - this.EndedAt;

                //Converte todos os segundos do intervalo de tempo entre a data de finalização da última execução e a data atual em segundos inteiros
                int currentInterval = (int)(interval.Value.TotalSeconds);
                CanExecute = currentInterval >= IntervalSeconds;
            }
        }

        // EndedAt is assigned while StartedAt is still null, so no Duration is computed here.
        public YodaWorker()
        {
            this.EndedAt = null;
            this.IntervalSeconds = 0;
            this.CanExecute = false;
            this.CreatedAt = DateTime.Now;
            this.GUIControlNotForJob = false;
            this.GUIControl = null;

            //estado inicial do objeto
            this.JobState = YodaWorkerState.Waiting;
        }

        // A null Job throws before the try, leaving JobState untouched. A worker that is no longer
        // Waiting when it is run, such as one stopped or canceled after selection, returns without
        // running.
        public void RunJob()
        {
            if (this.Job == null)
            {
                throw new Exception(String.Format("O action do Job não pode ser nulo. [{0}]", this.Context.ToString()));
            }

            try
            {
                //se o estado não for waiting não pode executar o job
                if (this.JobState != YodaWorkerState.Waiting)
                    return;

                this.JobState = YodaWorkerState.Running;

                //marca o início da execução do Job
                this.StartedAt = DateTime.Now;

                if (this.GUIControl != null && !this.GUIControlNotForJob)
                {
                    this.GUIControl.UpdateUI(() => { this.Job(); });
                }
                else
                {
                    this.Job();
                }

                //se o job falhou nem continua as ações depois da job
                if (this.JobState != YodaWorkerState.Running)
                    return;

                if (this.GUIControl != null)
                {
                    this.GUIControl.UpdateUI(() =>
                    {
                        this.RunAfterJob();
                    });
                }
                else
                {
                    this.RunAfterJob();
                }
            }
            catch(Exception e)
            {
                // Any exception from Job or AfterJob marks the worker Stoped and is rethrown;
                // DoWorker catches it and moves on.
                this.JobState = YodaWorkerState.Stoped;
                throw e;
            }
        }

        // With ExternalActionJob set, the worker parks in WaitingExternalAction and EndedAt stays
        // unset until RunExternalActionJob finishes.
        public void RunAfterJob()
        {
            if (AfterJob != null)
                AfterJob();

            //se tiver ação externa aguarda ela ser executada para mudar o estado ou definir
            if (this.ExternalActionJob != null)
            {
                this.JobState = YodaWorkerState.WaitingExternalAction;
            }
            else
            {
                this.EndedAt = DateTime.Now;
                // Final state: Permanent returns to Waiting and reruns after IntervalSeconds,
                // while other modes become Completed. In either mode, a worker whose OldState is
                // WaitingInternalAction returns to WaitingInternalAction to await FreeToRun.
                this.JobState = (this.JobMode == YodaWorkerJobMode.Permanent ?
                                 (this.OldState == YodaWorkerState.WaitingInternalAction ? YodaWorkerState.WaitingInternalAction : YodaWorkerState.Waiting) :
                                 (this.OldState == YodaWorkerState.WaitingInternalAction ? YodaWorkerState.WaitingInternalAction : YodaWorkerState.Completed));
            }
        }

        // Acts only on a worker in WaitingExternalAction. It calls the external action on the
        // calling thread, then stamps EndedAt and applies the same final-state rule as
        // RunAfterJob.
        public void RunExternalActionJob()
        {
            if (this.JobState != YodaWorkerState.WaitingExternalAction)
                return;

            if (this.ExternalActionJob != null)
            {
                this.ExternalActionJob();

                this.EndedAt = DateTime.Now;
                this.JobState = (this.JobMode == YodaWorkerJobMode.Permanent ?
                                (this.OldState == YodaWorkerState.WaitingInternalAction ? YodaWorkerState.WaitingInternalAction : YodaWorkerState.Waiting) :
                                (this.OldState == YodaWorkerState.WaitingInternalAction ? YodaWorkerState.WaitingInternalAction : YodaWorkerState.Completed));
            }
        }
    }
    /// <summary>
    /// WorkerTask sem GUI
    /// </summary>
    public class YodaWorkerManager : SimpleSingleton<YodaWorkerManager>
    {
        /// <summary>
        /// Stoped ends the DoWorker loop at its next check; RegisterContext restarts the loop
        /// whenever State is not Running.
        /// </summary>
        private YodaWorkerState State { get; set; } = YodaWorkerState.Waiting;

        /// <summary>
        /// Registered owners, each with its ping action; an owner must be here before
        /// RegisterContextAction accepts its workers.
        /// </summary>
        public Dictionary<Object, YodaWorkerPingAction> Contexts { get; private set; } = new Dictionary<Object, YodaWorkerPingAction>();

        /// <summary>
        /// Shared queue that is also the lock object; the builder reads its Count to set a new
        /// worker's Indice.
        /// </summary>
        public List<YodaWorker> Workers { get; set; } = new List<YodaWorker>();

        private Task task_doworker { get; set; }
        
        /// <summary>
        /// Cancela um worker para executar algum outro 
        /// </summary>
        /// <param name="a_context">Identificador do contexto.</param>
        private void CancelExclusiveWorker(Guid a_context)
        {
            foreach (var worker in this.Workers.Where(x => x.Context == a_context))
            {
                worker.JobState = YodaWorkerState.Canceled;
            }

            this.Workers.RemoveAll(x => x.JobState == YodaWorkerState.Canceled);
        }

        /// <summary>
        /// Only Waiting workers are re-evaluated; all others keep their last CanExecute value.
        /// </summary>
        private void UpdateCanExecute()
        {
            foreach (var worker in this.Workers.Where(x => x.JobState == YodaWorkerState.Waiting))
            {
                worker.UpdateCanExecute();
            }
        }

        /// <summary>
        /// Moves the chosen permanent worker to the back. Example: with permanent Indice values 3,
        /// 5 and 8 and 5 chosen, 3 becomes 0 and 8 becomes 1, then newPosition goes from 2 to 3 and
        /// the chosen worker gets 3, after both others. Non-permanent workers keep their Indice.
        /// </summary>
        private void UpdateIndexPermanentWorker(int a_indexToIgnore)
        {
            //salva o índex temporariamente
            YodaWorker lastWorker = this.Workers.Where(x => x.JobMode == YodaWorkerJobMode.Permanent && x.Indice == a_indexToIgnore).FirstOrDefault();

            int newPosition = 0;
            //ordena e reatribui os índices dos workers permanentes sem considerar o que está executando agora
            foreach (var worker in this.Workers.Where(x => x.JobMode == YodaWorkerJobMode.Permanent && x.Indice != a_indexToIgnore).OrderBy(x => x.Indice).ToList())
            {
                worker.Indice = newPosition;
                newPosition++;
            }

            //reatribui o índice do que estava em execução para ele não ser executado novamente
            lastWorker.Indice = ++newPosition;
        }

        /// <summary>
        /// Returns the lowest-Indice worker of that mode and state with CanExecute set, or null;
        /// picking a permanent worker rotates the permanent order.
        /// </summary>
        private YodaWorker GetWorker(YodaWorkerJobMode a_jobMode, YodaWorkerState a_state)
        {
            YodaWorker Worker = null;
            if (this.Workers.Any(x => x.JobMode == a_jobMode && x.JobState == a_state && x.CanExecute))
            {
                Worker = this.Workers.Where(x => x.JobMode == a_jobMode && x.JobState == a_state && x.CanExecute)
                                     .OrderBy(x => x.Indice)
                                     .First();

                if (Worker.JobMode == YodaWorkerJobMode.Permanent)
                    UpdateIndexPermanentWorker(Worker.Indice);
            }

            return Worker;
        }

        /// <summary>
        /// Modes are tried in the enum's value order, so an eligible worker of an earlier mode runs
        /// before any worker of a later mode.
        /// </summary>
        private YodaWorker GetNextWorker()
        {
            YodaWorker Worker = null;
            foreach (YodaWorkerJobMode jobMode in Enum.GetValues(typeof(YodaWorkerJobMode)))
            {
                Worker = this.GetWorker(jobMode, YodaWorkerState.Waiting);
                if (Worker != null)
                    break;
            }
            return Worker;
        }

        /// <summary>
        /// Loops until Stop. Selection happens under the lock, and the job then runs outside it on
        /// a pool thread. The await keeps runs one at a time, and an empty list or no eligible
        /// worker sends the loop straight to its next pass.
        /// </summary>
        private async void DoWorker()
        {
            while (this.State != YodaWorkerState.Stoped)
            {
                YodaWorker Worker = null;
                lock (this.Workers)
                {
                    //se não tiver worker espera enquanto não tiver
                    if (this.Workers.Count == 0)
                        continue;

                    this.UpdateCanExecute();

                    Worker = this.GetNextWorker();

                }

                if (Worker == null)
                    continue;

                Application.DoEvents();

                await Task.Run(() =>
                {
                    try
                    {
                        Worker.RunJob();
                    }
                    catch (Exception)
                    {
                        //o estado do worker já foi marcado como Stoped em RunJob
                    }
                    //remove o worker que já executou com sucesso e há mais de 5 minutos para não ocupar espaço na lista
                    if (Worker.JobMode != YodaWorkerJobMode.Permanent)
                    {
                        lock (this.Workers)
                        {
                            // A lifted comparison with a null EndedAt is false, so Completed
                            // workers without an end time stay in the list.
                            this.Workers.RemoveAll(x => x.JobState == YodaWorkerState.Completed && x.EndedAt < DateTime.Now.AddMinutes(-5));
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Takes effect only when the loop next checks State; a job that is already running is not
        /// interrupted.
        /// </summary>
        public void Stop()
        {
            this.State = YodaWorkerState.Stoped;
        }

        /// <summary>
        /// Sets every worker of the owner, running ones included, to Stoped, so RunJob neither
        /// starts them nor runs their after-job step. Still holding the lock, it then waits until
        /// none of them is Running or Waiting; Monitor is re-entrant, so ContextIsLocked can take
        /// the lock again. Finally it drops the owner and all of its workers.
        /// </summary>
        public void UnregisterContext(Object a_context)
        {
            lock (this.Workers)
            {
                //cancela tudo que estiver pendente deste contexto
                foreach (var worker in this.Workers.Where(x=>x.ContextOwner == a_context))
                {
                    worker.JobState = YodaWorkerState.Stoped;
                }

                while (this.ContextIsLocked(a_context))
                {
                    //Fica travado até que todos os pings sejam liberados
                }

                this.Contexts.Remove(a_context);
                this.Workers.RemoveAll(x => x.ContextOwner == a_context);
            }
        }

        /// <summary>
        /// An owner counts as locked while any of its workers is Running or Waiting.
        /// </summary>
        public Boolean ContextIsLocked(Object a_context)
        {
            lock (this.Workers)
            {
                return this.Workers.Exists(x => x.ContextOwner == a_context && (x.JobState == YodaWorkerState.Running || x.JobState == YodaWorkerState.Waiting));
            }
        }

        /// <summary>
        /// The first call, or the first after Stop, starts DoWorker on a pool thread. Registering
        /// the same owner a second time throws, but only after the loop has been started.
        /// </summary>
        public void RegisterContext(Object a_context, YodaWorkerPingAction a_action)
        {
            if (this.State != YodaWorkerState.Running)
            {
                //avisa que continua executando
                this.State = YodaWorkerState.Running;
                //inicia task de execução
                this.task_doworker = Task.Run(() => DoWorker());
            }

            //não permite registrar um contexto com a mesma chave
            if (this.Contexts.Any(x => x.Key == a_context))
                throw new Exception(String.Format("O contexto [{0}] já encontra-se registrado.", a_context.ToString()));

            this.Contexts.Add(a_context, a_action);
        }

        /// <summary>
        /// Throws unless the owner was registered first. An Exclusive worker first cancels and
        /// removes every worker that shares its Context Guid, and is then appended.
        /// </summary>
        public void RegisterContextAction(YodaWorker a_worker)
        {
            if (!this.Contexts.Any(x => x.Key == a_worker.ContextOwner))
                throw new Exception(String.Format("O contexto [{0}] deve ser registrado antes de iniciar os Jobs.", a_worker.ContextOwner.ToString()));

            lock (this.Workers)
            {
                //se o worker que está chegando for exclusivo do seu contexto, cancela os outros 
                if (a_worker.Concurrence == YodaWorkerJobConcurrence.Exclusive)
                    CancelExclusiveWorker(a_worker.Context);

                this.Workers.Add(a_worker);
            }
        }

        /// <summary>
        /// Moves this owner's workers with this Guid from WaitingInternalAction to Waiting, so the
        /// next pass can pick them. OldState is unchanged, so they return to WaitingInternalAction
        /// after running.
        /// </summary>
        public void FreeToRun(Object a_context, Guid a_id_context)
        {
            lock (this.Workers)
            {
                foreach (var worker in this.Workers.Where(x => x.JobState == YodaWorkerState.WaitingInternalAction && x.ContextOwner == a_context && x.Context == a_id_context))
                {
                    worker.JobState = YodaWorkerState.Waiting;
                }
            }
        }
    }
}
