/*
 * Holds the ordered list of update steps and runs them. Initialize must be called before Execute,
 * or _updates is still null. Execute runs every step whose MustUpdate is true, in index order, and
 * stops right after the first step that asks for a restart. The out values hold the results of the
 * last step that ran, and success stays false if no step ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;

namespace Caldazo.Sngpc.App.Updates
{
    public class ModulesUpdater : SingletonPattern<ModulesUpdater>
    {
        private IList<ModuleUpdate> _updates;

        public void Execute(out bool success, out bool mustRestart, out bool restartAsAdmin)
        {
            mustRestart = false;
            restartAsAdmin = false;
            success = false;
            foreach (ModuleUpdate moduleUpdate in _updates)
            {
                if (moduleUpdate.MustUpdate())
                {
                    success = moduleUpdate.DoUpdate();
                    mustRestart = moduleUpdate.NeedsRestart();
                    restartAsAdmin = moduleUpdate.RestartAsAdmin();

                    if (mustRestart)
                        return;
                }
            }
        }

        public void Initialize()
        {
            MountUpdateSet();
        }

        private void MountUpdateSet()
        {
            // The types come from this assembly: subclasses of ModuleUpdate that carry an enabled
            // attribute, sorted by Index. For example, the indexes 0, 1, 2 and 3 give
            // DatabaseLocation, ReportViewer, FirebirdServer, UpdateClient. Each type needs a
            // public parameterless constructor for Activator.
            IEnumerable<ModuleUpdate> instances = GetType().Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(typeof(ModuleUpdate)) && type.GetCustomAttributes(typeof(ModuleUpdateAttribute), true).Any())
                .Where(type => type.GetCustomAttributes(typeof(ModuleUpdateAttribute), true).Cast<ModuleUpdateAttribute>().Single().Enabled)
                .OrderBy(type => type.GetCustomAttributes(typeof(ModuleUpdateAttribute), true).Cast<ModuleUpdateAttribute>().Single().Index)
                .Select(type => (ModuleUpdate)Activator.CreateInstance(type));

            // ToList runs the query once, so every step is created a single time here.
            _updates = instances.ToList();
        }
    }
}
