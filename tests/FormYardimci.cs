/*
 * Helpers for driving the tabEkle form in tests. Cevapla runs an action while a 50 ms timer looks
 * for open forms that have a private msgbox_text field. It records each one once as "title: text"
 * and sets its DialogResult, which closes it with the chosen answer. FormAc uses Cevapla to answer
 * the boxes shown while the form is built. The assembly attribute runs tests one at a time,
 * because they share open forms, config.ini and the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tabEkleLib.Tests
{
    /// <summary>
    /// Mono'da MessageBox açık bir formdur: zamanlayıcı onu bulur, başlığını ve metnini kaydeder,
    /// istenen cevapla kapatır.
    /// </summary>
    static class FormYardimci
    {
        public static List<string> Cevapla(DialogResult cevap, Action eylem)
        {
            var kutular = new List<string>();
            var kapatilan = new HashSet<Form>();
            using (var zamanlayici = new Timer { Interval = 50 })
            {
                zamanlayici.Tick += (s, e) =>
                {
                    foreach (Form kutu in Application.OpenForms.Cast<Form>().ToList())
                    {
                        var metin = kutu.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        // A box that was already answered can still be open on the next tick; the
                        // set keeps it from being recorded or answered twice.
                        if (metin == null || !kapatilan.Add(kutu))
                            continue;
                        kutular.Add(kutu.Text + ": " + metin.GetValue(kutu));
                        kutu.DialogResult = cevap;
                    }
                };
                zamanlayici.Start();
                eylem();
            }
            return kutular;
        }

        public static T Bul<T>(Form form, string ad) where T : Control
        {
            return (T)form.Controls.Find(ad, true).Single();
        }

        public static string[] SilmeListesi(Form form)
        {
            return Bul<ComboBox>(form, "cmbTabSil").Items.Cast<string>().ToArray();
        }

        public static tabEkle FormAc(List<string> kutular)
        {
            tabEkle form = null;
            // The form is created inside the action, so boxes its constructor shows are answered;
            // it is shown only after construction ends.
            kutular.AddRange(Cevapla(DialogResult.OK, () => form = new tabEkle()));
            form.Show();
            return form;
        }
    }
}
