/*
 * Translates the program editor's text into a lambda form and runs that form with user arguments,
 * showing the result and log. One translator, created in the constructor, serves both buttons. If
 * execution throws, the log is read from log.txt instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using Domain;
using Microsoft.Win32;

namespace Translator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        private Domain.Translator translator;

        public MainWindow()
        {
            this.InitializeComponent();
            translator = new Domain.Translator();
        }

        public void OnSemanticsSubmited()
        {
	    
        }

        public void OnTranslateRequested()
        {
  
        }

        public void OnExecuteRequested()
        {
        }

        private void Submit_Click_1(object sender, RoutedEventArgs e)
        {
            
        }

        private void Translate_Click_1(object sender, RoutedEventArgs e)
        {
            lambdaEditor.Text = translator.Translate(programEditor.Text);
        }

        private void Execute_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                var str = lambdaEditor.Text;
                var args = Arguments.Text;
                // Unless both expression and arguments are non-empty, nothing runs and the
                // previous result and log stay on screen.
                if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(args))
                    return;
                var dict = new Dictionary<InputStrings, string>();
                dict.Add(InputStrings.expresion, lambdaEditor.Text);
                dict.Add(InputStrings.args, Arguments.Text);
                var res = translator.Execute(dict);
                // The result must hold both result and log keys; a missing key throws here and
                // sends control to the catch block.
                ExecutionResult.Text = res[OutputStrings.result];
                Logs.Text = res[OutputStrings.log];
            }
            catch (Exception)
            {
                var s = new StringBuilder();
                // The path is relative, so log.txt is looked up in the current working directory.
                using (var st = new StreamReader("log.txt"))
                {
                    s.Append(st.ReadToEnd());
                }
                Logs.Text = s.ToString();
                // Deleting after reading means a later failure shows only the log written since.
                File.Delete("log.txt");
                System.Windows.MessageBox.Show("Error while execution");
            }
        }
    }
}
